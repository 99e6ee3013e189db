namespace VelraTro.Model
{
    /// <summary>
    /// Marks a class that a driver's registration adds to the service collection.
    /// </summary>
    public interface IDependency
    {
    }
}

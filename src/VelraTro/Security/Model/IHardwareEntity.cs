namespace VelraTro.Security.Model
{
    /// <summary>
    /// A record that a hardware service takes or hands to the platform.
    /// </summary>
    public interface IHardwareEntity
    {
    }
}

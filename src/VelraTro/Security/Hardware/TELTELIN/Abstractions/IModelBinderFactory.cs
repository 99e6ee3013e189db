namespace VelraTro.Security.Hardware.TELTELIN.Abstractions
{
    /// <summary>
    /// This driver's registration of the model binder factory.
    /// </summary>
    public interface IModelBinderFactory : Security.IModelBinderFactory
    {
    }
}

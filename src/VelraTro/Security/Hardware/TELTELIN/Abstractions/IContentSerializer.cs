using VelraTro.Model;

namespace VelraTro.Security.Hardware.TELTELIN.Abstractions
{
    /// <summary>
    /// This driver's registration of the content serializer.
    /// </summary>
    public interface IContentSerializer : Security.IContentSerializer, IDependency
    {
    }
}

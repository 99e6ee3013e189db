using System.Reflection;
using System.Text;

namespace VelraTro.Security.ModelBinding
{
    /// <summary>
    /// Binds a raw body to a method parameter: ConvertStream takes out the payload, and the
    /// content serializer turns it into the parameter's type.
    /// </summary>
    public class ComplexTypeModelBinder
    {
        private readonly ParameterInfo _parameterInfo;
        private readonly IContentSerializer _contentSerializer;

        public ComplexTypeModelBinder(ParameterInfo parameterInfo, IContentSerializer contentSerializer)
        {
            _parameterInfo = parameterInfo;
            _contentSerializer = contentSerializer;
        }

        public virtual (string action, byte[] data) ConvertStream(byte[] buffer, Encoding encoding)
        {
            return (null, buffer);
        }

        public object Bind(byte[] buffer)
        {
            var (_, data) = ConvertStream(buffer, Encoding.UTF8);
            return _contentSerializer.Deserialize(Encoding.UTF8.GetString(data), _parameterInfo.ParameterType);
        }
    }
}

/*
 * Splits a raw body into an action name and a Base64-decoded payload for the shared binder.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.Logging;

namespace VelraTro.Security.Hardware.TELTELIN.ModelBinding
{
    public class ComplexTypeModelBinder : Security.ModelBinding.ComplexTypeModelBinder
    {
        #region Private fields

        private readonly ILogger _logger;

        #endregion

        #region Constructors

        public ComplexTypeModelBinder(ParameterInfo parameterInfo,
                                      Security.IContentSerializer contentSerializer,
                                      ILoggerFactory loggerFactory) : base(parameterInfo, contentSerializer)
        {
            _logger = loggerFactory.CreateLogger<ComplexTypeModelBinder>();
        }

        #endregion

        #region Public methods

        public override (string action, byte[] data) ConvertStream(byte[] buffer, Encoding encoding)
        {
            // The first zero byte ends the action name; if there is none, idx is -1 and GetString
            // throws. For the bytes of "ab", then 0, then "QUJD", the action is "ab" and the
            // payload becomes the bytes of "ABC".
            var idx = Array.IndexOf(buffer, (byte)0);

            var action = encoding.GetString(buffer, 0, idx);

            var data = buffer.Skip(idx + 1).ToArray();

            try
            {
                data = Convert.FromBase64String(encoding.GetString(data));
            }
            catch (Exception e)
            {
                // If the payload is not valid Base64, the error is only logged and the undecoded
                // bytes after the separator are returned.
                _logger.LogError(e, e.Message);
            }

            return (action, data);
        }

        #endregion
    }
}

using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace VelraTro.Security.Hardware.TELTELIN
{
    internal static class Constant
    {
        #region Const field

        /// <summary>
        /// Producer code used to resolve this vendor's hardware service, so changing it changes
        /// which service records hard-hat data.
        /// </summary>
        internal const string ProviderName = "TELTELIN";

        /// <summary>
        /// Camel-case names for the vendor's web API; the request classes pin "appid" themselves.
        /// </summary>
        internal static readonly JsonSerializerSettings WebApiSerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        #endregion
    }
}

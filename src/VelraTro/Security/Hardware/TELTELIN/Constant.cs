using System.Net.Http;

namespace VelraTro.Security.Hardware.TELTELIN
{
    internal static class Constant
    {
        #region Const field

        internal const string ProviderName = "TELTELIN";

        #endregion
    }
}

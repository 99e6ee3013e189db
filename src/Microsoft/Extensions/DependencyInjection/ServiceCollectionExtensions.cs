using DotNetCore.CAP;
using VelraTro.Security.Hardware.TELTELIN.Abstractions;
using VelraTro.Hardware.TELTELIN;
using VelraTro.Model;
using VelraTro.Security;
using VelraTro.Security.Hardware.TELTELIN;
using Microsoft.Extensions.Logging;
using Polly;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        private static Assembly _thisAssembly;
        /// <summary>
        /// Built on first use and then cached for later lookups.
        /// </summary>
        private static Assembly ThisAssembly
        {
            get
            {
                if (_thisAssembly == null)
                {
                    _thisAssembly = typeof(VelraTro.Hardware.TELTELIN.ThisAssembly).Assembly;
                }

                return _thisAssembly;
            }
        }

        /// <summary>
        /// Only public concrete classes that implement IDependency are picked up.
        /// </summary>
        private static IEnumerable<Type> ThisTypes()
        {
            return ThisAssembly.ExportedTypes.Where(t => t.IsClass && !t.IsAbstract && t.Implemented<IDependency>());
        }

        private readonly static Type HardwareServiceType = typeof(IHardwareService);

        /// <summary>
        /// Status codes that the HTTP retry policy treats as transient; other failures are not
        /// retried.
        /// </summary>
        private static readonly HttpStatusCode[] httpStatusCodesWorthRetrying = {
            HttpStatusCode.NotFound,
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.InternalServerError,
            HttpStatusCode.BadGateway,
            HttpStatusCode.ServiceUnavailable,
            HttpStatusCode.GatewayTimeout
        };
    }
}

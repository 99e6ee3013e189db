/*
 * Wires the TELTELIN driver into the container with a single call. It scans the assembly holding
 * the ThisAssembly marker for exported concrete classes. IDependency classes are registered under
 * their most specific interfaces and IHardwareService classes as hardware services, all transient.
 * It then sets the global mapper, adds the retrying named HTTP client and lets MVC find this
 * assembly's controllers.
 */
using AutoMapper;
using DotNetCore.CAP;
using VelraTro.AutoMapper;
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
        /// <summary>
        /// Filled on the first read of ThisAssembly and reused afterwards.
        /// </summary>
        private static Assembly _thisAssembly;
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

        private static IEnumerable<Type> ThisTypes()
        {
            // Keeps public, non-abstract classes that the Implemented<IDependency> check accepts,
            // since only these can be constructed and registered.
            return ThisAssembly.ExportedTypes.Where(t => t.IsClass && !t.IsAbstract && t.Implemented<IDependency>());
        }

        private readonly static Type HardwareServiceType = typeof(IHardwareService);

        /// <summary>
        /// Statuses that the named client's policy retries, in addition to any
        /// HttpRequestException.
        /// </summary>
        private static readonly HttpStatusCode[] httpStatusCodesWorthRetrying = {
            HttpStatusCode.NotFound,
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.InternalServerError,
            HttpStatusCode.BadGateway,
            HttpStatusCode.ServiceUnavailable,
            HttpStatusCode.GatewayTimeout
        };

        /// <summary>
        /// Registers the TELTELIN driver: its IDependency types under their own interfaces, the
        /// hardware services, the model binder factory, the mapping, the vendor API client (named
        /// "TELTELIN", at baseAddress, retried on transient failures) and the controller.
        /// </summary>
        public static IServiceCollection AddTELTELIN(this IServiceCollection services, string baseAddress)
        {
            foreach (var type in ThisTypes())
            {
                var interfaces = type.GetInterfaces();
                // Keeps only the most derived interfaces and drops IDependency. A class
                // implementing IA, its base IB and IDependency is registered as IA only, because
                // IB is assignable from IA.
                foreach (var serviceType in interfaces.Where(i => i != typeof(IDependency) && !interfaces.Any(o => o != i && i.IsAssignableFrom(o))))
                {
                    services.AddTransient(serviceType, type);
                }
            }

            // Every hardware service is added under the same IHardwareService type, so resolving
            // IEnumerable<IHardwareService> yields all of them.
            foreach (var type in ThisAssembly.ExportedTypes.Where(t => t.IsClass && !t.IsAbstract && HardwareServiceType.IsAssignableFrom(t)))
            {
                services.AddTransient(HardwareServiceType, type);
            }

            services.AddSingleton<VelraTro.Security.Hardware.TELTELIN.Abstractions.IModelBinderFactory, VelraTro.Security.Hardware.TELTELIN.ModelBinderFactory>();
            // The mapper is static and process-wide, so calling AddTELTELIN again replaces it.
            AutoMapperConfiguration.Mapper = new MapperConfiguration(options => options.AddProfile(new AutoMapperConfigure())).CreateMapper();
            // Retries up to 3 times after the first try, waiting 1, 2 and then 3 seconds. A call
            // can therefore make four attempts, with six seconds of waiting, before its last
            // response or exception is returned.
            services.AddHttpClient(Constant.ProviderName, client => client.BaseAddress = new Uri(baseAddress))
                .AddPolicyHandler(Policy<HttpResponseMessage>
                    .Handle<HttpRequestException>()
                    .OrResult(response => httpStatusCodesWorthRetrying.Contains(response.StatusCode))
                    .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(retryAttempt)));
            // Lets MVC discover controllers declared in this assembly.
            services.AddMvcCore().AddApplicationPart(ThisAssembly);
            return services;
        }
    }
}

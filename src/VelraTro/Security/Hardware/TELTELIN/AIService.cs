/*
 * Implements the TELTELIN AI camera hardware service by handing realtime items and stats to the
 * injected IAIHandle for writing. The constructor points the handle's DownstreamService back at
 * this instance. The model binder factory is resolved from the provider, where AddTELTELIN
 * registers it as a singleton.
 */
using VelraTro.Security.Hardware.TELTELIN.Abstractions;
using VelraTro.Security.Model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.TELTELIN
{
    [HardwareProducer(Constant.ProviderName)]
    [HardwareVersion("1.0.1")]
    public class AIService : AIServiceBase
    {
        private readonly IAIHandle _handle;
        private readonly IServiceProvider _provider;
        private readonly ILogger _logger;
        public AIService(IAIHandle handle, ILoggerFactory loggerFactory, IServiceProvider provider) : base(loggerFactory)
        {
            this._logger = loggerFactory.CreateLogger<AIService>();
            this._provider = provider;
            this._handle = handle;
            // Set here so the handle can reach this service; it is reassigned each time a service
            // is constructed.
            this._handle.DownstreamService = this;
        }

        public override Task<bool> RealtimeAsync(AIListItem item)
        {
            return this._handle.WriteAsync(item);
        }
        public override Task<bool> StatsAsync(AIStats item)
        {
            return this._handle.WriteAsync(item);
        }

        protected override IModelBinderFactory GetModelBinderFactory()
        {
            return _provider.GetService<Abstractions.IModelBinderFactory>();
        }
    }
}

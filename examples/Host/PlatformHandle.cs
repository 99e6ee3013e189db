/*
 * Takes the records a driver maps for AI cameras and hard hats and writes each to the log as its
 * type name and its JSON. It answers true every time and keeps nothing. The host registers it
 * twice, as IAIHandle and as IHardHatHandle, so each interface resolves to its own singleton
 * instance.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VelraTro.Security;
using VelraTro.Security.Model;

namespace Host
{
    /// <summary>
    /// The platform's handle: it logs each record it is given, one line of its type name and JSON.
    /// </summary>
    public class PlatformHandle : IAIHandle, IHardHatHandle
    {
        private readonly ILogger _logger;

        public PlatformHandle(ILogger<PlatformHandle> logger)
        {
            _logger = logger;
        }

        public IHardwareService DownstreamService { get; set; }

        public Task<bool> WriteAsync(AIListItem item)
        {
            return Write(item);
        }

        public Task<bool> WriteAsync(AIStats item)
        {
            return Write(item);
        }

        public Task<bool> WriteAsync(HardHatRealtimeLog item)
        {
            return Write(item);
        }

        public Task<bool> WriteAsync(HardHatSOSAlarmLog item)
        {
            return Write(item);
        }

        private Task<bool> Write(object record)
        {
            _logger.LogInformation("{Type} {Record}", record.GetType().Name, JsonConvert.SerializeObject(record));
            // The result is always true: logging has no way to refuse a record, so a driver never
            // sees a failure from this handle.
            return Task.FromResult(true);
        }
    }
}

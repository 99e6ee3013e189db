/*
 * Base of a hard hat driver: its device type is fixed to HardHat_Actual, the value the host's
 * /hardware/HardHat_Actual route selects. ExecuteAsync reaches its four required methods by name
 * through the data types SetRate, SendVoice, Realtime and SOS; the first two send commands out,
 * the last two take reports in.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    public abstract class HardHatServiceBase : HardwareServiceBase
    {
        protected HardHatServiceBase(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
        }

        public override DeviceType DeviceType => DeviceType.HardHat_Actual;

        public abstract Task<bool> SetRateAsync(SetHardHatRateRequest request);

        public abstract Task<bool> SendVoiceAsync(SendHardHatVoiceRequest request);

        public abstract Task<bool> RealtimeAsync(HardHatRealtimeLog item);

        public abstract Task<bool> SOSAsync(HardHatSOSAlarmLog item);
    }
}

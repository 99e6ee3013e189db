/*
 * Base of an AI camera driver: its device type is fixed to CameraAI, and ExecuteAsync reaches its
 * two required methods through the data types "Realtime" and "Stats".
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    public abstract class AIServiceBase : HardwareServiceBase
    {
        protected AIServiceBase(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
        }

        public override DeviceType DeviceType => DeviceType.CameraAI;

        public abstract Task<bool> RealtimeAsync(AIListItem item);

        public abstract Task<bool> StatsAsync(AIStats item);
    }
}

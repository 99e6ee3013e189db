/*
 * Contract for the CAP subscriber that records hard-hat realtime readings and SOS alarms;
 * HardHatSubscriberService implements it.
 */
using DotNetCore.CAP;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Services;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.TELTELIN
{
    public interface IHardHatSubscriberService : IBaseSubscriberService, ICapSubscribe
    {
        Task RealtimeAsync(WriteHardHatRealtimeRequest request);

        Task SOSAsync(WriteHardHatSOSRequest request);
    }
}

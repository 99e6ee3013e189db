using System.Threading.Tasks;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    /// <summary>
    /// The platform's side of the smart hard hats: it takes the records that a driver maps.
    /// </summary>
    public interface IHardHatHandle
    {
        IHardwareService DownstreamService { get; set; }

        Task<bool> WriteAsync(HardHatRealtimeLog item);

        Task<bool> WriteAsync(HardHatSOSAlarmLog item);
    }
}

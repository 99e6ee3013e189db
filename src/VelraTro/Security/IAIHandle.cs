using System.Threading.Tasks;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    /// <summary>
    /// The platform's side of the AI cameras: it takes the records that a driver maps.
    /// </summary>
    public interface IAIHandle
    {
        IHardwareService DownstreamService { get; set; }

        Task<bool> WriteAsync(AIListItem item);

        Task<bool> WriteAsync(AIStats item);
    }
}

/*
 * Contract for the CAP subscriber that receives AI detection statistics, as WriteAIRequest, and
 * realtime AI list items from this producer.
 */
using VelraTro.Services;
using VelraTro.Security.Model;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.Security.Hardware.TELTELIN.Request;

namespace VelraTro.Security.Hardware.TELTELIN
{
    public interface IAISubscriberService : IBaseSubscriberService, ICapSubscribe
    {
        Task ReceiveAIStatsAsync(WriteAIRequest request);

        Task ReceiveAIRealtimeAsync(AIListItem item);
    }
}

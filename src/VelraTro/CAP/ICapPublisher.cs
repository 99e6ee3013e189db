/*
 * Publishes content under a topic name on the message bus.
 */
using System.Threading.Tasks;

namespace VelraTro.CAP
{
    public interface ICapPublisher
    {
        Task PublishAsync<T>(string name, T content);
    }
}

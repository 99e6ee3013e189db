/*
 * Hands each publish to CAP's own publisher with the same topic name and content; as an
 * IDependency it is added to the services when a driver is registered.
 */
using System.Threading.Tasks;
using VelraTro.Model;

namespace VelraTro.CAP
{
    /// <summary>
    /// Publishes on the CAP message bus.
    /// </summary>
    public class CapPublisher : ICapPublisher, IDependency
    {
        private readonly DotNetCore.CAP.ICapPublisher _publisher;

        public CapPublisher(DotNetCore.CAP.ICapPublisher publisher)
        {
            _publisher = publisher;
        }

        public Task PublishAsync<T>(string name, T content)
        {
            return _publisher.PublishAsync(name, content);
        }
    }
}

// Stand-in for a CAP message transport (no CAP transport package is served here): an in-memory
// queue inside the host's process. Every group subscribed to a topic gets each message sent on it,
// with the header Headers.Group set to that group, so that CAP can match the subscriber.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using DotNetCore.CAP;
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;
using Microsoft.Extensions.DependencyInjection;

namespace Stubs
{
    public class InMemoryMessageQueueExtension : ICapOptionsExtension
    {
        public void AddServices(IServiceCollection services)
        {
            services.AddSingleton(new CapMessageQueueMakerService("InMemory"));
            services.AddSingleton<InMemoryMessageQueue>();
            services.AddSingleton<ITransport>(provider => provider.GetRequiredService<InMemoryMessageQueue>());
            services.AddSingleton<IConsumerClientFactory>(provider => provider.GetRequiredService<InMemoryMessageQueue>());
        }
    }

    internal class InMemoryMessageQueue : ITransport, IConsumerClientFactory
    {
        private readonly ConcurrentDictionary<string, Group> _groups = new ConcurrentDictionary<string, Group>();

        /// <summary>
        /// Messages sent before any group subscribed to their topic, kept for the first that does.
        /// </summary>
        private readonly List<TransportMessage> _unrouted = new List<TransportMessage>();

        public BrokerAddress BrokerAddress => new BrokerAddress("InMemory", string.Empty);

        public Task<OperateResult> SendAsync(TransportMessage message)
        {
            lock (_unrouted)
            {
                if (!Route(message))
                {
                    _unrouted.Add(message);
                }
            }

            return Task.FromResult(OperateResult.Success);
        }

        public Task<IConsumerClient> CreateAsync(string groupName, byte groupConcurrent)
        {
            return Task.FromResult<IConsumerClient>(new ConsumerClient(this, _groups.GetOrAdd(groupName, name => new Group(name))));
        }

        private void Subscribe(Group group, IEnumerable<string> topics)
        {
            lock (_unrouted)
            {
                foreach (var topic in topics)
                {
                    group.Topics[topic] = true;
                }

                _unrouted.RemoveAll(Route);
            }
        }

        /// <summary>
        /// Puts a copy of the message, with its group header, on the queue of every group subscribed
        /// to its topic; false when there is none.
        /// </summary>
        private bool Route(TransportMessage message)
        {
            var groups = _groups.Values.Where(g => g.Topics.ContainsKey(message.GetName())).ToList();
            foreach (var group in groups)
            {
                var headers = new Dictionary<string, string>(message.Headers) { [Headers.Group] = group.Name };
                group.Messages.Writer.TryWrite(new TransportMessage(headers, message.Body));
            }

            return groups.Count > 0;
        }

        /// <summary>
        /// A consumer group: the topics it subscribed to and its queue, which the group's clients share.
        /// </summary>
        private class Group
        {
            public Group(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public ConcurrentDictionary<string, bool> Topics { get; } = new ConcurrentDictionary<string, bool>();

            public Channel<TransportMessage> Messages { get; } = Channel.CreateUnbounded<TransportMessage>();
        }

        private class ConsumerClient : IConsumerClient
        {
            private readonly InMemoryMessageQueue _queue;
            private readonly Group _group;

            public ConsumerClient(InMemoryMessageQueue queue, Group group)
            {
                _queue = queue;
                _group = group;
            }

            public BrokerAddress BrokerAddress => _queue.BrokerAddress;

            public Func<TransportMessage, object, Task> OnMessageCallback { get; set; }

            public Action<LogMessageEventArgs> OnLogCallback { get; set; }

            public Task<ICollection<string>> FetchTopicsAsync(IEnumerable<string> topicNames)
            {
                return Task.FromResult<ICollection<string>>(topicNames.ToList());
            }

            public Task SubscribeAsync(IEnumerable<string> topics)
            {
                _queue.Subscribe(_group, topics);
                return Task.CompletedTask;
            }

            public async Task ListeningAsync(TimeSpan timeout, CancellationToken cancellationToken)
            {
                await foreach (var message in _group.Messages.Reader.ReadAllAsync(cancellationToken))
                {
                    await OnMessageCallback(message, message);
                }
            }

            public Task CommitAsync(object sender)
            {
                return Task.CompletedTask;
            }

            /// <summary>
            /// A message that CAP could not take goes back to the group's queue.
            /// </summary>
            public Task RejectAsync(object sender)
            {
                _group.Messages.Writer.TryWrite((TransportMessage)sender);
                return Task.CompletedTask;
            }

            public ValueTask DisposeAsync()
            {
                return ValueTask.CompletedTask;
            }
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security;
using VelraTro.Security.Model;
using Xunit;

namespace VelraTro.Hardware.TELTELIN.Tests
{
    /// <summary>
    /// The example host as the program joins it, with a capturing handle in place of its own.
    /// </summary>
    public class TestHost : WebApplicationFactory<global::Host.PlatformHandle>
    {
        public CapturingHandle Handle { get; } = new CapturingHandle();

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.ConfigureTestServices(services =>
            {
                services.AddSingleton<IAIHandle>(Handle);
                services.AddSingleton<IHardHatHandle>(Handle);
            });
        }

        public Task<HttpResponseMessage> PostJsonAsync(string path, object body)
        {
            return CreateClient().PostAsJsonAsync(path, body);
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<TestHost>
    {
    }

    public class CapturingHandle : IAIHandle, IHardHatHandle
    {
        public ConcurrentQueue<object> Records { get; } = new ConcurrentQueue<object>();

        public bool Accept { get; set; } = true;

        public IHardwareService DownstreamService { get; set; }

        public Task<bool> WriteAsync(AIListItem item) => Write(item);

        public Task<bool> WriteAsync(AIStats item) => Write(item);

        public Task<bool> WriteAsync(HardHatRealtimeLog item) => Write(item);

        public Task<bool> WriteAsync(HardHatSOSAlarmLog item) => Write(item);

        private Task<bool> Write(object record)
        {
            Records.Enqueue(record);
            return Task.FromResult(Accept);
        }

        /// <summary>
        /// The first record of type T with the channel, waiting up to ten seconds for it to come.
        /// </summary>
        public async Task<T> WaitForAsync<T>(string channel) where T : BaseHardwareEntity
        {
            for (var i = 0; i < 100; i++)
            {
                var record = Records.OfType<T>().FirstOrDefault(r => r.Channel == channel);
                if (record != null)
                {
                    return record;
                }

                await Task.Delay(100);
            }

            throw new TimeoutException($"no {typeof(T).Name} for {channel}");
        }
    }
}

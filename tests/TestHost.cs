using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Testing;
using VelraTro.Security;
using VelraTro.Security.Model;
using Xunit;

namespace VelraTro.Hardware.TELTELIN.Tests
{
    /// <summary>
    /// The example host as the program joins it, with a capturing handle in place of its own and
    /// its "TELTELIN" client sent to the cloud API stand-in through a VendorHandler.
    /// </summary>
    public class TestHost : WebApplicationFactory<global::Host.PlatformHandle>, IAsyncLifetime
    {
        private readonly WebApplicationFactory<TELTELINCloud.Program> _cloud = new WebApplicationFactory<TELTELINCloud.Program>();

        public CapturingHandle Handle { get; } = new CapturingHandle();

        /// <summary>
        /// The body of the last request sent to the cloud API.
        /// </summary>
        public string VendorBody { get; set; }

        /// <summary>
        /// How many of the next requests the cloud API answers 503 to.
        /// </summary>
        public int VendorUnavailable { get; set; }

        /// <summary>
        /// CAP starts in the background and counts as started before its dispatcher runs: a message
        /// published before that waits for its retry, so the tests begin once CAP logs its start.
        /// </summary>
        public async Task InitializeAsync()
        {
            var logs = Services.GetFakeLogCollector();
            while (!logs.GetSnapshot().Any(r => r.Message == "### CAP started!"))
            {
                await Task.Delay(100);
            }
        }

        Task IAsyncLifetime.DisposeAsync()
        {
            return Task.CompletedTask;
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.ConfigureTestServices(services =>
            {
                services.AddSingleton<IAIHandle>(Handle);
                services.AddSingleton<IHardHatHandle>(Handle);
                services.AddFakeLogging();
                services.AddHttpClient("TELTELIN").ConfigurePrimaryHttpMessageHandler(() => new VendorHandler(this) { InnerHandler = _cloud.Server.CreateHandler() });
            });
        }

        private class VendorHandler : DelegatingHandler
        {
            private readonly TestHost _host;

            public VendorHandler(TestHost host)
            {
                _host = host;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                _host.VendorBody = await request.Content.ReadAsStringAsync(cancellationToken);
                if (_host.VendorUnavailable > 0)
                {
                    _host.VendorUnavailable--;
                    return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable);
                }

                return await base.SendAsync(request, cancellationToken);
            }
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

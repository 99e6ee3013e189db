/*
 * Drives the whole path end to end: each test posts a frame to the host's hardware endpoint, which
 * picks the hard hat driver and calls the method named by the data type. Command tests then read
 * the JSON body that the cloud API received and check its fields. Report tests wait on the host's
 * handle for the record with a fresh channel. All tests share one host fixture, so the recorded
 * vendor body and the handle's records are common to them.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Testing;
using Newtonsoft.Json.Linq;
using VelraTro.Security.Hardware.TELTELIN;
using VelraTro.Security.Model;
using Xunit;

namespace VelraTro.Hardware.TELTELIN.Tests
{
    /// <summary>
    /// Raw frames through the host's hardware endpoint, the TELTELIN binder and HardHatService; hard hat
    /// commands on to the cloud API stand-in (app "velratro-demo", IMEIs 860000000000001 and 2).
    /// </summary>
    [Collection("host")]
    public class CommandTests
    {
        /// <summary>
        /// Shared through the "host" collection, so the server, the vendor body it records and its
        /// handle are the same for each test.
        /// </summary>
        private readonly TestHost _host;

        public CommandTests(TestHost host)
        {
            _host = host;
        }

        private static string Base64(string json)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        private async Task<string> SendFrameAsync(string dataType, string payload)
        {
            // Frame layout: the data type, a NUL byte, then the payload.
            var frame = new ByteArrayContent(Encoding.UTF8.GetBytes($"{dataType}\0{payload}"));
            // The route's device type makes GetHardwareService pick the hard hat driver, and the
            // data type picks its method, for example SetRate reaches SetRateAsync.
            var response = await _host.CreateClient().PostAsync($"/hardware/HardHat_Actual/{dataType}", frame);
            // The body is the method's bool serialized as JSON, so the tests compare it with
            // "true" or "false".
            return await response.Content.ReadAsStringAsync();
        }

        [Fact]
        public async Task SetRateReachesTheCloudApiSigned()
        {
            var answer = await SendFrameAsync("SetRate", Base64("{\"AppId\":\"velratro-demo\",\"Secret\":\"demo-secret\",\"Channels\":[\"860000000000001\",\"860000000000002\"],\"Rate\":30}"));

            Assert.Equal("true", answer);
            var sent = JObject.Parse(_host.VendorBody);
            Assert.Equal("velratro-demo", (string)sent["appid"]);
            // The channels arrive joined by commas in the vendor's data field, and the cloud
            // checks each one against the IMEIs it knows.
            Assert.Equal("860000000000001,860000000000002", (string)sent["data"]);
            Assert.Equal(30, (int)sent["rate"]);
        }

        [Fact]
        public async Task SetRateWithAWrongSecretAnswersFalseAndLogsTheVendorsMeaning()
        {
            var answer = await SendFrameAsync("SetRate", Base64("{\"AppId\":\"velratro-demo\",\"Secret\":\"wrong\",\"Channels\":[\"860000000000001\"],\"Rate\":30}"));

            // With a wrong secret, the sign differs from the one the cloud computes with its own
            // secret, so the cloud answers 405 and the driver returns false instead of throwing.
            Assert.Equal("false", answer);
            // Checks for a log record in HardHatService's category that carries the vendor's
            // message text for that answer.
            Assert.Contains(_host.Services.GetFakeLogCollector().GetSnapshot(), r => r.Category == typeof(HardHatService).FullName && r.Message.Contains("签名验证失败"));
        }

        [Fact]
        public async Task SendVoiceReachesTheCloudApiSigned()
        {
            var answer = await SendFrameAsync("SendVoice", Base64("{\"AppId\":\"velratro-demo\",\"Secret\":\"demo-secret\",\"Channels\":[\"860000000000002\"],\"Type\":2}"));

            Assert.Equal("true", answer);
            Assert.Equal(2, (int)JObject.Parse(_host.VendorBody)["type"]);
        }

        [Fact]
        public async Task TransientCloudApiFailureIsRetried()
        {
            // Makes the host fail the cloud call first, so a true answer shows that a later
            // attempt got through.
            _host.VendorUnavailable = 1;

            Assert.Equal("true", await SendFrameAsync("SetRate", Base64("{\"AppId\":\"velratro-demo\",\"Secret\":\"demo-secret\",\"Channels\":[\"860000000000001\"],\"Rate\":60}")));
        }

        [Fact]
        public async Task SOSFrameReachesTheHandle()
        {
            // A fresh channel per test lets WaitForAsync pick out this test's record among those
            // that other tests on the shared host send.
            var imei = Guid.NewGuid().ToString("N");

            // Only Channel and Latitude are sent; the other fields keep their defaults.
            Assert.Equal("true", await SendFrameAsync("SOS", Base64($"{{\"Channel\":\"{imei}\",\"Latitude\":23.5}}")));
            Assert.Equal(23.5m, (await _host.Handle.WaitForAsync<HardHatSOSAlarmLog>(imei)).Latitude);
        }

        [Fact]
        public async Task PayloadThatIsNotBase64IsBoundAsPlainJson()
        {
            var imei = Guid.NewGuid().ToString("N");

            // The payload is raw JSON rather than Base64, and it must still bind to the same SOS
            // record.
            Assert.Equal("true", await SendFrameAsync("SOS", $"{{\"Channel\":\"{imei}\",\"Latitude\":23.5}}"));
            Assert.Equal(23.5m, (await _host.Handle.WaitForAsync<HardHatSOSAlarmLog>(imei)).Latitude);
        }
    }
}

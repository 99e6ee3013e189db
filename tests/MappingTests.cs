/*
 * Tests the conversions from request types to model types and to signed outgoing requests, each
 * reached through Convert<T>(). xUnit builds a new instance per test, so the constructor's
 * AddTELTELIN call runs before every test. Its service collection is then dropped, so only the
 * call's side effects matter. Md5 rebuilds the expected signatures for both signed requests.
 */
using System;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Security.Model;
using Xunit;

namespace VelraTro.Hardware.TELTELIN.Tests
{
    /// <summary>
    /// The rules of AutoMapperConfigure, reached through Convert&lt;T&gt;() as registered by AddTELTELIN.
    /// </summary>
    public class MappingTests
    {
        public MappingTests()
        {
            new ServiceCollection().AddTELTELIN("http://localhost/");
        }

        /// <summary>
        /// Lowercase hex of the MD5 of the UTF-8 bytes, 32 characters long, which is the form the
        /// asserted Sign values take.
        /// </summary>
        private static string Md5(string text)
        {
            return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void ChargingAboveZeroIsCharging(int charging, bool isCharging)
        {
            var log = new WriteHardHatRealtimeRequest { Channel = "860000000000001", Charging = charging, BatteryLevel = 80 }.Convert<HardHatRealtimeLog>();

            Assert.Equal(isCharging, log.IsCharging);
            Assert.Equal("860000000000001", log.Channel);
            Assert.Equal(80, log.BatteryLevel);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void EveryAICountRaisesItsFlagAboveZero(int count, bool flag)
        {
            // Status feeds IsAlarm, and the channel is AIId and Node joined by an underscore.
            // ImageData is set yet the image fields stay empty, so the conversion by itself does
            // no picture work.
            var stats = new WriteAIRequest { AIId = "cam7", Node = "2", Inside = count, Fire = count, Smoke = count, Status = count, NoHats = count, ImageData = "AAAA" }.Convert<AIStats>();

            Assert.Equal("cam7_2", stats.Channel);
            Assert.Equal(flag, stats.IsInside);
            Assert.Equal(flag, stats.IsFire);
            Assert.Equal(flag, stats.IsSmoke);
            Assert.Equal(flag, stats.IsAlarm);
            Assert.Equal(count, stats.NoHats);
            Assert.Null(stats.ImageUrl);
            Assert.Null(stats.ImageMD5);
            Assert.Equal(0, stats.ImageWidth);
        }

        [Fact]
        public void SmokeOfTwoIsSmoke()
        {
            // A count of two still sets the flag, so any value above zero counts, not just one.
            Assert.True(new WriteAIRequest { Smoke = 2 }.Convert<AIStats>().IsSmoke);
        }

        [Fact]
        public void SetRateIsSignedOverAppIdDataRateSecretTimestamp()
        {
            var request = new SetHardHatRateRequest { AppId = "app1", Secret = "s3cret", Channels = new[] { "imei1", "imei2" }, Rate = 30 }.Convert<SetRateRequest>();

            Assert.Equal("imei1,imei2", request.Data);
            // Recomputed over app1, the comma-joined channels, the rate, the secret and the
            // Timestamp the conversion set, all joined by '&'.
            Assert.Equal(Md5($"app1&imei1,imei2&30&s3cret&{request.Timestamp}"), request.Sign);
        }

        [Fact]
        public void SendVoiceIsSignedOverAppIdDataSecretTimestampType()
        {
            var request = new SendHardHatVoiceRequest { AppId = "app1", Secret = "s3cret", Channels = new[] { "imei1", "imei2" }, Type = 2 }.Convert<SendVoiceRequest>();

            Assert.Equal("imei1,imei2", request.Data);
            // Unlike the rate request, no rate is signed and Type comes after the timestamp, so
            // the two requests sign their fields in different orders.
            Assert.Equal(Md5($"app1&imei1,imei2&s3cret&{request.Timestamp}&2"), request.Sign);
        }
    }
}

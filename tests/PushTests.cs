/*
 * Posts JSON as devices do to the host's TELTELIN routes and waits for the records that reach the
 * CapturingHandle, checking what each push becomes. All tests share one TestHost through the
 * "host" collection, so the handle's Records queue holds every test's records, and each test uses
 * fresh channels to find only its own. The last test calls the subscriber directly and turns the
 * handle's Accept flag off, restoring it afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security.Hardware.TELTELIN;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Security.Model;
using Xunit;

namespace VelraTro.Hardware.TELTELIN.Tests
{
    /// <summary>
    /// Device pushes through controller, CAP, subscriber, service and handle.
    /// </summary>
    [Collection("host")]
    public class PushTests
    {
        private readonly TestHost _host;

        public PushTests(TestHost host)
        {
            _host = host;
        }

        /// <summary>
        /// 32 hex digits with no hyphens; a new value per call keeps matches in the shared queue to
        /// this test's own records.
        /// </summary>
        private static string NewChannel()
        {
            return Guid.NewGuid().ToString("N");
        }

        [Fact]
        public async Task AIPushSavesThePictureAndHandsStatsThenRealtimeItem()
        {
            byte[] jpeg;
            // A real 4 by 3 JPEG, so the saved file's width, height and MD5 can be checked against
            // known values.
            using (var bitmap = new Bitmap(4, 3))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            var md5 = Convert.ToHexStringLower(MD5.HashData(jpeg));
            // Expected file, relative to the working directory: under images/device/ai and today's
            // date as yyyyMMdd, named by the MD5.
            var path = Path.Combine("images", "device", "ai", DateTime.Today.ToString("yyyyMMdd"), $"{md5}.jpg");
            // Removing a copy left by an earlier run makes the File.Exists check prove that this
            // push wrote the file.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            var aid = NewChannel();

            // Status, nohats and fire are one while smoke is absent, which the flag checks below
            // rely on.
            await _host.PostJsonAsync("/teltelin/AI/Update", new { aid, node = "2", status = 1, nohats = 1, fire = 1, picbase64 = Convert.ToBase64String(jpeg), timestamp = DateTime.Now });

            var stats = await _host.Handle.WaitForAsync<AIStats>($"{aid}_2");
            Assert.True(File.Exists(path));
            Assert.Equal(path, stats.ImageUrl);
            Assert.Equal(md5, stats.ImageMD5);
            Assert.Equal((4, 3), (stats.ImageWidth, stats.ImageHeight));
            Assert.True(stats.IsFire && stats.IsAlarm && !stats.IsSmoke);
            var item = await _host.Handle.WaitForAsync<AIListItem>($"{aid}_2");
            // The list item combines one flag per nonzero kind, here NoHats and Fire.
            Assert.Equal(AIType.NoHats | AIType.Fire, item.Type);
            Assert.Equal(path, item.ImageUrl);
        }

        [Fact]
        public async Task AIPushWithAllCountsZeroPublishesNothing()
        {
            var quiet = NewChannel();
            var loud = NewChannel();

            // A person count alone raises no flag, so this push is expected to produce no record.
            await _host.PostJsonAsync("/teltelin/AI/Update", new { aid = quiet, node = "1", persons = 3 });
            await _host.PostJsonAsync("/teltelin/AI/Update", new { aid = loud, node = "1", novests = 1 });

            Assert.Equal(AIType.NoVests, (await _host.Handle.WaitForAsync<AIListItem>($"{loud}_1")).Type);
            // Checked only after the later loud push has come through, which gives the quiet push
            // time to be handled.
            Assert.DoesNotContain(_host.Handle.Records.OfType<BaseHardwareEntity>(), r => r.Channel == $"{quiet}_1");
        }

        [Fact]
        public async Task HardHatRealtimePushHandsTheLog()
        {
            var imei = NewChannel();

            await _host.PostJsonAsync("/teltelin/HardHat/Update", new { IMEI = imei, Charging = 1, BatteryLevel = 87.5, utcDateTime = DateTime.UtcNow });

            var log = await _host.Handle.WaitForAsync<HardHatRealtimeLog>(imei);
            Assert.True(log.IsCharging);
            // The JSON number 87.5 arrives as a decimal on the log.
            Assert.Equal(87.5m, log.BatteryLevel);
        }

        [Fact]
        public async Task HardHatSOSPushHandsTheAlarm()
        {
            var imei = NewChannel();

            await _host.PostJsonAsync("/teltelin/HardHat/SOS", new { IMEI = imei, Longitude = 113.25, Latitude = 23.1, utcDateTime = DateTime.UtcNow });

            Assert.Equal(113.25m, (await _host.Handle.WaitForAsync<HardHatSOSAlarmLog>(imei)).Longitude);
        }

        [Fact]
        public async Task RecordRefusedByThePlatformFailsTheSubscriber()
        {
            // With Accept false every Write returns false, and the subscriber turns that into
            // FailException. The finally block restores the flag so other tests on the shared host
            // are unaffected.
            _host.Handle.Accept = false;
            try
            {
                using (var scope = _host.Services.CreateScope())
                {
                    var subscriber = scope.ServiceProvider.GetRequiredService<IHardHatSubscriberService>();
                    await Assert.ThrowsAsync<FailException>(() => subscriber.SOSAsync(new WriteHardHatSOSRequest { Channel = NewChannel() }));
                }
            }
            finally
            {
                _host.Handle.Accept = true;
            }
        }
    }
}

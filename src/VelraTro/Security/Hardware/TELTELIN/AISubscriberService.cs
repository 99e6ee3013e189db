/*
 * Consumes TELTELIN AI messages from CAP in two stages. A stats message has its base64 snapshot
 * decoded and saved to disk. It is then mapped to AIStats and stored through the AI camera
 * hardware service. Next it is condensed into an AIListItem with flag bits and republished on the
 * realtime topic, which this same class consumes and stores as a realtime entry. A failed store
 * throws, so CAP marks the message as failed instead of handled.
 */
using DotNetCore.CAP;
using VelraTro.CAP;
using VelraTro.Json;
using VelraTro.Security.Hardware.TELTELIN.Request;
using VelraTro.Security.Model;
using VelraTro.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.TELTELIN
{
    public class AISubscriberService : BaseSubscriberService, IAISubscriberService
    {
        private readonly ILogger _logger;
        private readonly IServiceProvider _provider;
        private readonly VelraTro.CAP.ICapPublisher _capPublisher;
        public AISubscriberService(ILogger<AISubscriberService> logger
            , VelraTro.CAP.ICapPublisher capPublisher
            , IServiceProvider provider)
            : base(provider)
        {
            this._logger = logger;
            this._provider = provider;
            this._capPublisher = capPublisher;
        }

        [CapSubscribe("ReceiveAIStatsByTELTELIN")]
        public async Task ReceiveAIStatsAsync(WriteAIRequest request)
        {
            if (request.HasVal())
            {
                // The image is decoded before mapping because the mapping ignores the image
                // fields. They are copied in below only when an image came back.
                request.Image = GetNetImage(request);
                var stats = request.Convert<AIStats>();
                if (request.Image.HasVal())
                {
                    stats.ImageUrl = request.Image.Path;
                    stats.ImageMD5 = request.Image.Md5;
                    stats.ImageWidth = request.Image.Width;
                    stats.ImageHeight = request.Image.Height;
                }

                // Stats are stored before the realtime item is published, so a failed store stops
                // the republish.
                if (!await ExecuteAsync("Stats", stats))
                {
                    throw new FailException("记录失败");
                }

                // Flags accumulate with bitwise OR: two missing hats plus fire give NoHats | Fire,
                // and if nothing is found the type stays Normal.
                AIType type = AIType.Normal;
                if (stats.NoHats > 0)
                {
                    type |= AIType.NoHats;
                }

                if (stats.NoVests > 0)
                {
                    type |= AIType.NoVests;
                }

                if (stats.IsInside)
                {
                    type |= AIType.Inside;
                }

                if (stats.IsFire)
                {
                    type |= AIType.Fire;
                }

                if (stats.IsSmoke)
                {
                    type |= AIType.Smoke;
                }

                await this._capPublisher.PublishAsync("ReceiveAIRealtimeByTELTELIN", ToItem(stats, type));
            }
        }

        [CapSubscribe("ReceiveAIRealtimeByTELTELIN")]
        public async Task ReceiveAIRealtimeAsync(AIListItem item)
        {
            if (item.HasVal())
            {
                if (!await ExecuteAsync("Realtime", item))
                {
                    throw new FailException("记录失败");
                }
            }
        }

        /// <summary>
        /// Looks up the hardware service for CameraAI devices from this producer, passes it the
        /// data type name with the model, and converts the result to bool.
        /// </summary>
        private async Task<bool> ExecuteAsync<TModel>(string dataType, TModel model) where TModel : IHardwareEntity
        {
            var service = this._provider.GetHardwareService(new DeviceModel
            {
                DeviceType = DeviceType.CameraAI,
                ProducerCode = Constant.ProviderName
            });
            var result = await service.ExecuteAsync(dataType, model);
            return result.ChangeType<bool>();
        }

        private AIListItem ToItem(AIStats stats, AIType type)
        {
            // Box position and size are zero; channel, image and time come straight from the
            // stats.
            return new AIListItem
            {
                Channel = stats.Channel,
                Type = type,
                ImageUrl = stats.ImageUrl,
                ImageMD5 = stats.ImageMD5,
                ImageWidth = stats.ImageWidth,
                ImageHeight = stats.ImageHeight,
                PositionX = 0,
                PositionY = 0,
                Width = 0,
                Height = 0,
                Time = stats.Time
            };
        }

        private ImageInfo GetNetImage(WriteAIRequest request)
        {
            // Returns null when there is no image data or it is not valid base64, so the caller
            // leaves the image fields unset.
            if (request.HasVal() && request.ImageData.HasVal() && request.ImageData.IsBase64String())
            {
                ImageInfo img = new ImageInfo();
                img.Url = string.Empty;

                byte[] data = Convert.FromBase64String(request.ImageData);
                using (MemoryStream stream = new MemoryStream(data))
                {
                    img.Md5 = stream.GetFileMD5Hash();
                    stream.Seek(0, SeekOrigin.Begin);
                    img.Length = (int)stream.Length;
                    // Hashing reads the stream, so it must be back at position zero before
                    // Image.FromStream decodes it.
                    stream.Seek(0, SeekOrigin.Begin);
                    // Files are named by content hash inside a folder per local day (yyyyMMdd), so
                    // the same snapshot on the same day maps to one path. Path keeps this relative
                    // form, while the file itself goes under the current directory.
                    string imgPath = Path.Combine("images", "device", "ai", DateTime.Today.ToString("yyyyMMdd"), $"{img.Md5}.jpg");
                    FileInfo imgFile = new FileInfo(Path.Combine(Environment.CurrentDirectory, imgPath));
                    if (!imgFile.Directory.Exists)
                    {
                        imgFile.Directory.Create();
                    }
                    // Width and height come from the decoded image. Path is set only when the save
                    // reports success, so a failed save leaves ImageUrl unset while hash and size
                    // are still filled.
                    using (Image image = Image.FromStream(stream))
                    {
                        img.Width = image.Width;
                        img.Height = image.Height;
                        // Saved as a JPEG of quality 98.
                        if (image.SaveToFile(imgFile.FullName, 98))
                        {
                            img.Path = imgPath;
                        }
                    }
                }

                return img;
            }

            return null;
        }
    }
}

/*
 * Signed rate-setting request; like SendVoiceRequest it fixes Timestamp and Sign on first read,
 * but its signature also covers Rate.
 */
using System;
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.TELTELIN.Request
{
    /// <summary>
    /// 设置频率接口请求
    /// </summary>
    public class SetRateRequest : SetHardHatRateRequest
    {
        private long _timestamp = 0;
        private string _sign = String.Empty;

        [JsonProperty("appid")]
        public override string AppId { get => base.AppId; set => base.AppId = value; }

        public string Data { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        public long Timestamp
        {
            get
            {
                // A default of 0 marks the timestamp as unset; once set, it never changes for this
                // instance.
                if (_timestamp < 1)
                {
                    _timestamp = DateTimeOffset.Now.ToUnixTimeSeconds();
                }
                return _timestamp;
            }
        }

        /// <summary>
        /// 数据签名（Md5(appid&data&rate&secretKey&timestamp )）,为Md5结果的小写
        /// </summary>
        public string Sign
        {
            get
            {
                if (String.IsNullOrWhiteSpace(_sign))
                {
                    // Joins AppId, Data, Rate, Secret and Timestamp with "&", in that order,
                    // before applying the MD5 extension and lower-casing; set Rate and Data before
                    // reading Sign.
                    _sign = $"{AppId}&{Data}&{Rate}&{Secret}&{Timestamp}".MD5().ToLower();
                }
                return _sign;
            }
        }
    }
}

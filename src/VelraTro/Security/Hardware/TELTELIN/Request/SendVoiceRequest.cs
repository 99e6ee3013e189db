/*
 * Signed voice-broadcast request whose Timestamp and Sign are computed on first read and then
 * cached.
 */
using System;
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.TELTELIN.Request
{
    public class SendVoiceRequest : SendHardHatVoiceRequest
    {
        [JsonProperty("appid")]
        public override string AppId { get => base.AppId; set => base.AppId = value; }

        /// <summary>
        /// Json数组(数组元素以上述语音播报接口映射的JSON属性格式)，Base64编码数据格式同凤凰V2标准
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        public long Timestamp
        {
            get
            {
                // Zero means unset; the first read fixes the current Unix time in seconds, so Sign
                // and the serialized value agree.
                if (_timestamp < 1)
                {
                    _timestamp = DateTimeOffset.Now.ToUnixTimeSeconds();
                }
                return _timestamp;
            }
        }

        /// <summary>
        /// 数据签名（Md5(appId&data&secretKey&timestamp&type）)，为Md5结果的小写
        /// </summary>
        public string Sign
        {
            get
            {
                // Built once from AppId, Data, Secret, Timestamp and Type joined by "&"; later
                // changes to those values leave the cached signature as it is.
                if (String.IsNullOrWhiteSpace(_sign))
                {
                    _sign = $"{AppId}&{Data}&{Secret}&{Timestamp}&{Type}".MD5().ToLower();
                }
                return _sign;
            }
        }

        private long _timestamp = 0;

        private string _sign = String.Empty;
    }
}

using System;
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.TELTELIN.Request
{
    /// <summary>
    /// 智能安全帽 紧急告警接口请求
    /// </summary>
    public class WriteHardHatSOSRequest : BaseHardwareEntity
    {
        /// <summary>
        /// 安全帽IMEI
        /// </summary>
        [JsonProperty("IMEI")]
        public override string Channel { get => base.Channel; set => base.Channel = value; }

        /// <summary>
        /// 经度
        /// </summary>
        public decimal Longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public decimal Latitude { get; set; }

        /// <summary>
        /// 事发时间
        /// </summary>
        [JsonProperty("utcDateTime")]
        public DateTime Time { get; set; }
    }
}

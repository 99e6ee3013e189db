using System;
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.TELTELIN.Request
{
    /// <summary>
    /// 智能安全帽实时数据推送
    /// </summary>
    public class WriteHardHatRealtimeRequest : BaseHardwareEntity
    {
        /// <summary>
        /// 安全帽IMEI
        /// </summary>
        [JsonProperty("IMEI")]
        public override string Channel { get => base.Channel; set => base.Channel = value; }

        /// <summary>
        /// 温度
        /// </summary>
        public decimal Temperature { get; set; }

        /// <summary>
        /// 湿度
        /// </summary>
        public decimal Humidity { get; set; }

        /// <summary>
        /// 姿态
        /// </summary>
        public int Posture { get; set; }

        /// <summary>
        /// 电池温度
        /// </summary>
        public decimal BatteryTemp { get; set; }

        /// <summary>
        /// 电池电量
        /// </summary>
        public decimal BatteryLevel { get; set; }

        /// <summary>
        /// 充电状态
        /// </summary>
        public int Charging { get; set; }

        /// <summary>
        /// 经度
        /// </summary>
        public decimal Longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public decimal Latitude { get; set; }

        /// <summary>
        /// 海拔
        /// </summary>
        public decimal Altitude { get; set; }

        /// <summary>
        /// 事件时间
        /// </summary>
        [JsonProperty("utcDateTime")]
        public DateTime Time { get; set; }
    }
}

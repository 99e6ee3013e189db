using System;
using VelraTro.Security.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VelraTro.Security.Hardware.TELTELIN.Request
{
    /// <summary>
    /// AI识别数据请求
    /// </summary>
    public class WriteAIRequest : BaseHardwareEntity
    {
        private string _channel;

        /// <summary>
        /// AI设备ID
        /// </summary>
        [JsonProperty("aid")]
        public string AIId { get; set; }

        /// <summary>
        /// AI软件版本
        /// </summary>
        [JsonProperty("ver")]
        public string Version { get; set; }

        /// <summary>
        /// 球机云台号
        /// </summary>
        [JsonProperty("node")]
        public string Node { get; set; }

        /// <summary>
        /// The getter always joins AIId and Node with an underscore, whatever was assigned. For
        /// example, aid "A1" and node "3" give "A1_3".
        /// </summary>
        public override string Channel { get => $"{AIId}_{Node}"; set => _channel = value; }

        /// <summary>
        /// 状态（0：正常；1～7:异常编号）
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// 当前检测人数
        /// </summary>
        [JsonProperty("persons")]
        public int Persons { get; set; }

        /// <summary>
        /// 人员未戴安全帽数量
        /// </summary>
        [JsonProperty("nohats")]
        public int NoHats { get; set; }

        /// <summary>
        /// 人员未穿反光衣数量
        /// </summary>
        [JsonProperty("novests")]
        public int NoVests { get; set; }

        /// <summary>
        /// 进入危险区域次数
        /// </summary>
        [JsonProperty("inside")]
        public int Inside { get; set; }

        /// <summary>
        /// 火焰检测数量
        /// </summary>
        [JsonProperty("fire")]
        public int Fire { get; set; }

        /// <summary>
        /// 烟雾检测数量
        /// </summary>
        [JsonProperty("smoke")]
        public int Smoke { get; set; }

        /// <summary>
        /// 图片(BASE64编码)
        /// </summary>
        [JsonProperty("picbase64")]
        public string ImageData { get; set; }

        /// <summary>
        /// Excluded from JSON, so only the Base64 string in picbase64 is carried, and
        /// deserialization leaves Image unset.
        /// </summary>
        [JsonIgnore]
        public ImageInfo Image { get; set; }

        /// <summary>
        /// 设备时间
        /// </summary>
        [JsonProperty("timestamp")]
        public DateTime Time { get; set; }
    }
}

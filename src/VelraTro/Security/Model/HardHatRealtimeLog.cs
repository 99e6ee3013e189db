/*
 * One periodic report from a hard hat, taken by HardHatServiceBase.RealtimeAsync and written
 * through IHardHatHandle; its channel is the hat's IMEI.
 */
using System;

namespace VelraTro.Security.Model
{
    public class HardHatRealtimeLog : BaseHardwareEntity
    {
        public decimal Temperature { get; set; }

        public decimal Humidity { get; set; }

        public int Posture { get; set; }

        public decimal BatteryTemp { get; set; }

        public decimal BatteryLevel { get; set; }

        public bool IsCharging { get; set; }

        /// <summary>
        /// Coordinates are decimal values, like the readings above.
        /// </summary>
        public decimal Longitude { get; set; }

        public decimal Latitude { get; set; }

        public decimal Altitude { get; set; }

        public DateTime Time { get; set; }
    }
}

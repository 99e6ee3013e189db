/*
 * An SOS from a hard hat, with where and when; it is taken by SOSAsync and written through
 * IHardHatHandle.
 */
using System;

namespace VelraTro.Security.Model
{
    public class HardHatSOSAlarmLog : BaseHardwareEntity
    {
        public decimal Longitude { get; set; }

        public decimal Latitude { get; set; }

        public DateTime Time { get; set; }
    }
}

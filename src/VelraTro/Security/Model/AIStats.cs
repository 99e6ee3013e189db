/*
 * A record taken by AIServiceBase.StatsAsync and written through IAIHandle; its channel comes from
 * BaseHardwareEntity.
 */
using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// What an AI camera counted in one frame.
    /// </summary>
    public class AIStats : BaseHardwareEntity
    {
        /// <summary>
        /// NoHats and NoVests are counts, unlike the yes-or-no flags that follow.
        /// </summary>
        public int NoHats { get; set; }

        public int NoVests { get; set; }

        public bool IsInside { get; set; }

        public bool IsFire { get; set; }

        public bool IsSmoke { get; set; }

        public bool IsAlarm { get; set; }

        public string ImageUrl { get; set; }

        public string ImageMD5 { get; set; }

        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        public DateTime Time { get; set; }
    }
}

using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// One realtime AI alarm: its types, the picture and the detection box.
    /// </summary>
    public class AIListItem : BaseHardwareEntity
    {
        public AIType Type { get; set; }

        public string ImageUrl { get; set; }

        public string ImageMD5 { get; set; }

        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        public int PositionX { get; set; }

        public int PositionY { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public DateTime Time { get; set; }
    }
}

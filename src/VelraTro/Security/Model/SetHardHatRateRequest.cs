namespace VelraTro.Security.Model
{
    /// <summary>
    /// Sets how often the hard hats on the channels report.
    /// </summary>
    public class SetHardHatRateRequest
    {
        public virtual string AppId { get; set; }

        public string Secret { get; set; }

        public string[] Channels { get; set; }

        public int Rate { get; set; }
    }
}

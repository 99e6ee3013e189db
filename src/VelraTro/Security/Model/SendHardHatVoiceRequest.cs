namespace VelraTro.Security.Model
{
    /// <summary>
    /// Plays a voice broadcast of the given type on the hard hats on the channels.
    /// </summary>
    public class SendHardHatVoiceRequest
    {
        public virtual string AppId { get; set; }

        public string Secret { get; set; }

        public string[] Channels { get; set; }

        public int Type { get; set; }
    }
}

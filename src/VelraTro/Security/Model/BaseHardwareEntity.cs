namespace VelraTro.Security.Model
{
    public abstract class BaseHardwareEntity : IHardwareEntity
    {
        /// <summary>
        /// The device's channel on the platform (a hard hat's IMEI, a camera's aid_node).
        /// </summary>
        public virtual string Channel { get; set; }
    }
}

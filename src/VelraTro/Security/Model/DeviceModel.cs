/*
 * GetHardwareService matches both fields against each registered service to pick a driver.
 */
namespace VelraTro.Security.Model
{
    public class DeviceModel
    {
        public DeviceType DeviceType { get; set; }

        public string ProducerCode { get; set; }
    }
}

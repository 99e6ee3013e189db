using System;

namespace VelraTro.Security
{
    /// <summary>
    /// The producer code that GetHardwareService matches against DeviceModel.ProducerCode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareProducerAttribute : Attribute
    {
        public HardwareProducerAttribute(string code)
        {
            Code = code;
        }

        public string Code { get; }
    }
}

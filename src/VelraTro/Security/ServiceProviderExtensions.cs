using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    public static class ServiceProviderExtensions
    {
        /// <summary>
        /// The registered hardware service of the device's type whose HardwareProducer code is the
        /// device's producer code; null when there is none.
        /// </summary>
        public static IHardwareService GetHardwareService(this IServiceProvider provider, DeviceModel device)
        {
            return provider.GetServices<IHardwareService>().FirstOrDefault(s => s.DeviceType == device.DeviceType
                && s.GetType().GetCustomAttribute<HardwareProducerAttribute>()?.Code == device.ProducerCode);
        }
    }
}

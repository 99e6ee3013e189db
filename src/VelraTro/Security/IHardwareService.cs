using System.Threading.Tasks;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    public interface IHardwareService
    {
        DeviceType DeviceType { get; }

        /// <summary>
        /// Runs the public method named dataType + "Async" with the model and returns its result.
        /// </summary>
        Task<object> ExecuteAsync(string dataType, object model);
    }
}

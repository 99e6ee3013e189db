/*
 * Base of every hardware driver: ExecuteAsync turns a data type name into a call on one of the
 * driver's own methods, binding a raw body first with the factory the driver supplies.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VelraTro.Security.Model;

namespace VelraTro.Security
{
    public abstract class HardwareServiceBase : IHardwareService
    {
        protected HardwareServiceBase(ILoggerFactory loggerFactory)
        {
        }

        public abstract DeviceType DeviceType { get; }

        protected abstract IModelBinderFactory GetModelBinderFactory();

        /// <summary>
        /// A raw body (byte[]) is first bound to the method's parameter by this driver's binder.
        /// </summary>
        public async Task<object> ExecuteAsync(string dataType, object model)
        {
            // The name is built from the data type, so "SOS" selects the public method SOSAsync.
            var method = GetType().GetMethod($"{dataType}Async");
            if (model is byte[] buffer)
            {
                // Only the first parameter is bound, so each method reached this way takes a
                // single argument.
                model = GetModelBinderFactory().GetComplexTypeModelBinder(method.GetParameters()[0]).Bind(buffer);
            }

            var task = (Task)method.Invoke(this, new[] { model });
            await task;
            // The awaited task is a Task<T>, so its Result is read by reflection; a bool result
            // comes back boxed.
            return task.GetType().GetProperty("Result").GetValue(task);
        }
    }
}

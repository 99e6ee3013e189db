/*
 * Marks subscriber services so that a driver's registration adds them.
 */
using VelraTro.Model;

namespace VelraTro.Services
{
    public interface IBaseSubscriberService : IDependency
    {
    }
}

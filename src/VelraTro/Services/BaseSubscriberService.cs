/*
 * Base of message bus subscribers; through IBaseSubscriberService they are IDependency types that
 * a driver's registration adds.
 */
using System;

namespace VelraTro.Services
{
    public abstract class BaseSubscriberService : IBaseSubscriberService
    {
        protected BaseSubscriberService(IServiceProvider provider)
        {
        }
    }
}

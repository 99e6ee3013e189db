/*
 * Supplies TELTELIN's own complex-type model binder in place of the base factory's. AddTELTELIN
 * registers this factory as a singleton. Each binder it creates gets an IContentSerializer freshly
 * resolved from the held provider, plus the stored logger factory.
 */
using VelraTro.Security.Hardware.TELTELIN.Abstractions;
using VelraTro.Security.Hardware.TELTELIN.ModelBinding;
using VelraTro.Security.Model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Reflection;

namespace VelraTro.Security.Hardware.TELTELIN
{
    internal class ModelBinderFactory : VelraTro.Security.ModelBinderFactory, Abstractions.IModelBinderFactory
    {
        private readonly IServiceProvider _provider;
        private readonly ILoggerFactory _loggerFactory;
        public ModelBinderFactory(IServiceProvider provider, ILoggerFactory loggerFactory)
        {
            this._provider = provider;
            this._loggerFactory = loggerFactory;
        }

        public override VelraTro.Security.ModelBinding.ComplexTypeModelBinder GetComplexTypeModelBinder(ParameterInfo parameterInfo)
        {
            var serializer = _provider.GetService<Abstractions.IContentSerializer>();
            return new ComplexTypeModelBinder(parameterInfo, serializer, this._loggerFactory);
        }
    }
}

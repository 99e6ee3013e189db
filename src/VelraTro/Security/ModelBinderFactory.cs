/*
 * Base that a driver derives from to hand out its own ComplexTypeModelBinder for each parameter.
 */
using System.Reflection;

namespace VelraTro.Security
{
    public abstract class ModelBinderFactory : IModelBinderFactory
    {
        public abstract ModelBinding.ComplexTypeModelBinder GetComplexTypeModelBinder(ParameterInfo parameterInfo);
    }
}

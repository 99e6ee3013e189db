/*
 * Gives the binder that turns a raw body into a given method parameter.
 */
using System.Reflection;

namespace VelraTro.Security
{
    public interface IModelBinderFactory
    {
        ModelBinding.ComplexTypeModelBinder GetComplexTypeModelBinder(ParameterInfo parameterInfo);
    }
}

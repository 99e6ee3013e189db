using System;

namespace VelraTro.Model
{
    public static class TypeExtensions
    {
        /// <summary>
        /// True when the type is, derives from or implements T.
        /// </summary>
        public static bool Implemented<T>(this Type type)
        {
            return typeof(T).IsAssignableFrom(type);
        }
    }
}

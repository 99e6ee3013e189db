/*
 * Turns payload text into an object of the requested type.
 */
using System;

namespace VelraTro.Security
{
    public interface IContentSerializer
    {
        object Deserialize(string value, Type type);
    }
}

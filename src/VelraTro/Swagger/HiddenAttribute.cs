using System;

namespace VelraTro.Swagger
{
    /// <summary>
    /// Keeps a controller or action out of the API documentation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class HiddenAttribute : Attribute
    {
    }
}

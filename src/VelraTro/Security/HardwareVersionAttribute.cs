/*
 * Tags a driver class with a version text, which Version returns as given.
 */
using System;

namespace VelraTro.Security
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HardwareVersionAttribute : Attribute
    {
        public HardwareVersionAttribute(string version)
        {
            Version = version;
        }

        public string Version { get; }
    }
}

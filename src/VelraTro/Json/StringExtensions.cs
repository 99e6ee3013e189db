/*
 * Tests text as Base64 by decoding into a buffer of the text's length, which is always big enough.
 */
using System;

namespace VelraTro.Json
{
    public static class StringExtensions
    {
        public static bool IsBase64String(this string value)
        {
            return Convert.TryFromBase64String(value, new byte[value.Length], out _);
        }
    }
}

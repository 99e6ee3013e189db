using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using AutoMapper;
using VelraTro.AutoMapper;

namespace VelraTro
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// True when the value is not null and, for a string, not empty.
        /// </summary>
        public static bool HasVal(this object value)
        {
            return value is string text ? text.Length > 0 : value != null;
        }

        public static T ChangeType<T>(this object value)
        {
            return (T)System.Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Maps the value with the mapper built from the registered AutoMapperConfiguration.
        /// </summary>
        public static T Convert<T>(this object value)
        {
            return AutoMapperConfiguration.Mapper.Map<T>(value);
        }

        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 bytes of the text.
        /// </summary>
        public static string MD5(this string value)
        {
            return System.Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(value)));
        }

        public static string GetFileMD5Hash(this Stream stream)
        {
            return System.Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(stream));
        }

        /// <summary>
        /// Saves the image as a JPEG of the given quality (0 to 100); false when it cannot be saved.
        /// </summary>
        public static bool SaveToFile(this Image image, string path, long quality)
        {
            try
            {
                using (var parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                    image.Save(path, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), parameters);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Describes a stored picture: its address, local path, MD5 hash, length and pixel size.
 */
namespace VelraTro.Security.Model
{
    public class ImageInfo
    {
        public string Url { get; set; }

        public string Path { get; set; }

        public string Md5 { get; set; }

        public int Length { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}

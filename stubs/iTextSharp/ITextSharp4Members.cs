// Stand-in: the two iTextSharp 4.1.6 members that the served port (iTextSharp.LGPLv2.Core) lacks.
// Param_Blatt uses iTextSharp.text.Color and Image.GetInstance(System.Drawing.Image, ImageFormat);
// both hand on to the port's BaseColor and Image.GetInstance(byte[]).
using System.Drawing.Imaging;
using System.IO;

namespace iTextSharp.text
{
    public class Color : BaseColor
    {
        public static readonly Color WHITE = new Color(255, 255, 255);
        public static readonly Color BLACK = new Color(0, 0, 0);

        public Color(int red, int green, int blue) : base(red, green, blue)
        {
        }
    }

    public static class ImageExtensions
    {
        extension(Image)
        {
            // The bitmap is stored as PNG whatever format is asked for; the port reads PNG bytes.
            public static Image GetInstance(System.Drawing.Image image, ImageFormat format)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    image.Save(stream, ImageFormat.Png);
                    return Image.GetInstance(stream.ToArray());
                }
            }
        }
    }
}

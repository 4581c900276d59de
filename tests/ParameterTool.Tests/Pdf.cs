using System.IO;
using System.IO.Compression;
using System.Text;

namespace ParameterTool.Tests
{
    /// <summary>
    /// The text of a PDF's content streams, inflated where they are compressed.
    /// </summary>
    static class Pdf
    {
        public static string Text(string file)
        {
            byte[] pdf = File.ReadAllBytes(file);
            string raw = Encoding.GetEncoding(28591).GetString(pdf);
            StringBuilder text = new StringBuilder(raw);
            for (int start = raw.IndexOf(">>stream\n"); start >= 0; start = raw.IndexOf(">>stream\n", start + 1))
            {
                // The zlib header (2 bytes) precedes the deflate data.
                int begin = start + 9 + 2;
                int end = raw.IndexOf("endstream", begin);
                try
                {
                    using (DeflateStream inflate = new DeflateStream(new MemoryStream(pdf, begin, end - begin), CompressionMode.Decompress))
                    using (StreamReader reader = new StreamReader(inflate, Encoding.GetEncoding(28591)))
                        text.Append(reader.ReadToEnd());
                }
                catch (InvalidDataException)
                {
                }
            }
            return text.ToString();
        }
    }
}

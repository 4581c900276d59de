using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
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
            return Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(file)) + string.Concat(Streams(file));
        }

        /// <summary>
        /// The pages' content streams, in the order the writer wrote them: those that hold text.
        /// </summary>
        public static string[] Pages(string file)
        {
            return Streams(file).Where(stream => stream.StartsWith("BT\n") || stream.Contains("\nBT\n")).ToArray();
        }

        private static List<string> Streams(string file)
        {
            byte[] pdf = File.ReadAllBytes(file);
            string raw = Encoding.GetEncoding(28591).GetString(pdf);
            List<string> streams = new List<string>();
            for (int start = raw.IndexOf(">>stream\n"); start >= 0; start = raw.IndexOf(">>stream\n", start + 1))
            {
                // The zlib header (2 bytes) precedes the deflate data.
                int begin = start + 9 + 2;
                int end = raw.IndexOf("endstream", begin);
                try
                {
                    using (DeflateStream inflate = new DeflateStream(new MemoryStream(pdf, begin, end - begin), CompressionMode.Decompress))
                    using (StreamReader reader = new StreamReader(inflate, Encoding.GetEncoding(28591)))
                        streams.Add(reader.ReadToEnd());
                }
                catch (InvalidDataException)
                {
                }
            }
            return streams;
        }
    }
}

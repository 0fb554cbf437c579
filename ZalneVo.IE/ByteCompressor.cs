/*
 * Compresses and decompresses whole in-memory byte arrays with GZip. CompressBytes returns a
 * complete GZip stream of its input, and DecompressBytes reads such a stream back into a new
 * array.
 */
using System.IO;
using System.IO.Compression;

namespace ZalneVo.IE
{
    /// <summary>
    /// GZip compression of the day files.
    /// </summary>
    public class ByteCompressor
    {
        public static byte[] CompressBytes(byte[] bytes)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }
                // ToArray runs only after the GZip stream is disposed, because that dispose writes
                // the last block and the footer. ToArray still works even though the dispose also
                // closes the MemoryStream.
                return output.ToArray();
            }
        }

        public static byte[] DecompressBytes(byte[] bytes)
        {
            using (var input = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}

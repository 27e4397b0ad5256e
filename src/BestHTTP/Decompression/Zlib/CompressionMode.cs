/*
 * Enum choosing compression or decompression; Compress is the default value 0.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionMode
    {
        Compress,
        Decompress
    }
}

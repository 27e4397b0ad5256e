/*
 * Internal enum whose three members take consecutive explicit values starting at 0x79e, not 0.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor
    {
        ZLIB = 0x79e,
        DEFLATE = 0x79f,
        GZIP = 0x7a0
    }
}

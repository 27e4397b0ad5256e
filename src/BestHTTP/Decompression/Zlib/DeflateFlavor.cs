/*
 * Internal enum of three deflate variants: Store 0, Fast 1, Slow 2.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }
}

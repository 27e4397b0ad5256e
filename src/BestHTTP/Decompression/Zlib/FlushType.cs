/*
 * Enum of five flush kinds, from None at 0 up to Finish at 4.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }
}

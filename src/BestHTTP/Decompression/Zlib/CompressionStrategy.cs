/*
 * Enum of three strategy options, with Default as value 0.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly
    }
}

/*
 * Enum of five form-encoding choices, with Automatic as the zero default.
 */
namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        RawJSon,
        Unity
    }
}

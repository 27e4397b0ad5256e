/*
 * Declares six request callback delegates: before headers go out, before a redirect with the new
 * Uri, on download and upload progress with long byte counts, per header with its values, and on
 * finish with the response.
 */
namespace BestHTTP
{
    using BestHTTP.Authentication;
    using BestHTTP.Cookies;
    using BestHTTP.Extensions;
    using BestHTTP.Forms;
    using BestHTTP.Logger;
    using System;
    using System.Collections.Generic;

    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
    /// <summary>
    /// Returns a bool, the only one of these six delegates with a result.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}

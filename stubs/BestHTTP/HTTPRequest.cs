// Stand-in for BestHTTP's HTTPRequest/HTTPResponse: the request is sent with System.Net.Http and, as an IEnumerator, stays pending until it finishes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        /// <summary>
        /// Only Post exists in this stub. BestHTTP's HTTPMethods also has Get, Head, Put, Delete
        /// and Patch, among others.
        /// </summary>
        Post
    }

    public enum HTTPRequestStates
    {
        /// <summary>
        /// BestHTTP also has a Queued state. Here Send moves straight from Initial to Processing.
        /// </summary>
        Initial,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public class HTTPRequest : IEnumerator
    {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly Uri _uri;
        readonly HTTPMethods _method;
        readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        Task<HTTPResponse> _task;
        int _sentFrame;

        public byte[] RawData;
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        public HTTPRequest(Uri uri, HTTPMethods method)
        {
            _uri = uri;
            _method = method;
        }

        public void AddHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>Starts the request in the background; sending again starts it over.</summary>
        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            Response = null;
            Exception = null;
            _task = SendAsync();
            _sentFrame = UnityEngine.Time.frameCount;
            return this;
        }

        async Task<HTTPResponse> SendAsync()
        {
            using (var message = new HttpRequestMessage(new HttpMethod(_method.ToString().ToUpperInvariant()), _uri))
            {
                message.Content = new ByteArrayContent(RawData ?? new byte[0]);
                foreach (var header in _headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using (var response = await _client.SendAsync(message).ConfigureAwait(false))
                {
                    var headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                    foreach (var header in response.Headers) headers[header.Key] = new List<string>(header.Value);
                    foreach (var header in response.Content.Headers) headers[header.Key] = new List<string>(header.Value);
                    var data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return new HTTPResponse((int)response.StatusCode, response.ReasonPhrase, headers, data);
                }
            }
        }

        /// <summary>True while the request is pending; on completion sets State, Response and Exception.
        /// As BestHTTP's HTTPManager.OnUpdate, a finished request is seen no earlier than the frame after Send.</summary>
        public bool MoveNext()
        {
            if (_task == null || State != HTTPRequestStates.Processing) return false;
            if (!_task.IsCompleted || UnityEngine.Time.frameCount == _sentFrame) return true;
            if (_task.Status == TaskStatus.RanToCompletion)
            {
                Response = _task.Result;
                State = HTTPRequestStates.Finished;
            }
            else
            {
                var ex = _task.Exception != null ? _task.Exception.GetBaseException() : null;
                Exception = ex;
                // A cancellation, a timeout or a fault with no exception all become TimedOut here.
                // This stub never sets ConnectionTimedOut or Aborted, which BestHTTP uses for a
                // failed connect and for an aborted request.
                State = ex == null || ex is TaskCanceledException || ex is TimeoutException ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error;
            }
            return false;
        }

        public object Current
        {
            get { return null; }
        }

        public void Reset()
        {
        }
    }

    public class HTTPResponse
    {
        readonly Dictionary<string, List<string>> _headers;
        readonly byte[] _data;

        internal HTTPResponse(int statusCode, string message, Dictionary<string, List<string>> headers, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            _headers = headers;
            _data = data;
        }

        public int StatusCode { get; private set; }
        public string Message { get; private set; }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public string DataAsText
        {
            get { return Encoding.UTF8.GetString(_data); }
        }

        public bool HasHeader(string name)
        {
            return _headers.ContainsKey(name);
        }

        public string GetFirstHeaderValue(string name)
        {
            List<string> values;
            return _headers.TryGetValue(name, out values) && values.Count > 0 ? values[0] : null;
        }
    }
}

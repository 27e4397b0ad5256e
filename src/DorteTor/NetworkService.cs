/*
 * Sends each protocol service's request as a JSON POST through BestHTTP, inside a coroutine on the
 * singleton instance, and hands the caller a WaitForResponse handle. CoRequest builds the URL and
 * the body (AES-encrypted when BF_App asks for it), adds the stored headers, and loops on
 * connectivity checks, retries and error popups. It then deserializes the reply and routes it to
 * Success, Error or a default popup. The `_header` dictionary is state shared across requests: the
 * fft token is captured from responses and sent on later ones. Every request ends with Finish and
 * with its service object going back to ProtocolServicePool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using BaseFrame;
using DorteTor.Service;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace DorteTor
{
    public class NetworkService : SingletonMonoBehaviour<NetworkService>
    {
        /// <summary>
        /// One header name serves both ways: it is read from responses and sent on requests.
        /// </summary>
        private const string FFT = "fft";

        private readonly Dictionary<string, string> _headerOnlyLogin = new Dictionary<string, string>
        {
            {FFT, string.Empty}
        };

        /// <summary>
        /// These headers are added to every request. The fft entry is overwritten by any response
        /// carrying that header and removed by DeleteToken.
        /// </summary>
        private readonly Dictionary<string, string> _header = new Dictionary<string, string>();
        /// <summary>
        /// Used as an index into _serverUrl, but only when BF_App has no serverUrl of its own.
        /// </summary>
        public eServerType _eServerType;

        /// <summary>
        /// Base URLs set in the Inspector, in the same order as eServerType, so entries are needed
        /// up to the selected type's index.
        /// </summary>
        [SerializeField]
        private string[] _serverUrl;

        private DateTime _suspendTime;

        public delegate void PreSuccess(ResponseContextBase res);

        /// <summary>
        /// Raised only for responses whose code is Fine, after ProcessGame and before task.Success.
        /// </summary>
        public event PreSuccess OnPreSuccess;

        /// <summary>
        /// Packs the request arguments into one value so the coroutine receives them together.
        /// </summary>
        private struct RequestDesc
        {
            public readonly ProtocolServiceBase Service;
            public readonly bool VisibleIndicator;
            public readonly RequestContextBase RequestContext;

            public RequestDesc(ProtocolServiceBase service, RequestContextBase requestContext, bool visibleIndicator)
            {
                Service = service;
                RequestContext = requestContext;
                VisibleIndicator = visibleIndicator;
            }
        }

        /// <summary>
        /// Returns at once. The result arrives on later frames through the returned handle, set by
        /// the coroutine started on the singleton.
        /// </summary>
        public static WaitForResponse<T, TR> Request<T, TR>(T service, RequestContextBase requestContext, bool showIndicator = true)
            where T : ProtocolServiceBase
            where TR : ResponseContextBase, new()
        {
            var waitForResponse = new WaitForResponse<T, TR>();
            var desc = new RequestDesc(service, requestContext, showIndicator);
            Instance.StartCoroutine(Instance.CoRequest(desc, waitForResponse));

            return waitForResponse;
        }

        private IEnumerator CoRequest<T, TR>(RequestDesc desc, WaitForResponse<T, TR> task)
            where T : ProtocolServiceBase
            where TR : ResponseContextBase, new()
        {
            string url = GetUrl(desc.Service);
            string msg = GetRequestMsg(desc.RequestContext ,url);

            var request = new HTTPRequest(new Uri(url), HTTPMethods.Post);

            // Game-run services are sent without the fft token, because FillHeader is called with
            // skipToken true.
            bool isGameRun = desc.Service is GameRunService || desc.Service is CheatGameRunService;

            FillHeader(request, isGameRun);
            request.RawData = System.Text.Encoding.UTF8.GetBytes(msg);

            // Allows one silent resend when no Response comes back. For example, the first null
            // sets retryCount to 1 and loops; the second null reports ClientNetworkRequestFail.
            int retryCount = 0;
            while (true)
            {
                if (!BF_Util.CheckConnectNetwork(true))
                {
                    var network = BF_Util.SetNetworkErrorResult();
                    yield return network;
                    // ReturnValue 0 restarts the loop before anything is sent. Any other value
                    // falls through and sends anyway.
                    if (network.ReturnValue == 0) continue;
                }

                // The indicator is shown only while the request is in flight and is hidden as soon
                // as it returns.
                SetIndicator(desc.VisibleIndicator);

                // The same HTTPRequest object, with the same headers and body, is sent again on
                // each pass of the loop.
                request.Send();

                yield return request;

                SetIndicator(false);

                var response = request.Response;

                if (response == null)
                {
                    if (retryCount == 0)
                    {
                        retryCount++;
                        continue;
                    }

                    var errResult = new TR
                    {
                        code = (int)ProtocolResult.ClientNetworkRequestFail
                    };

                    task.Error(errResult);
                }
                else//응답이 있을때
                {
                    ResponseContextBase responseInfo = null;
                    try
                    {
                        var responseMsg = GetResponseMsg(response.DataAsText);

                        responseInfo = (ResponseContextBase)JsonConvert.DeserializeObject(responseMsg, typeof(TR));
                    }
                    catch (Exception e)
                    {
                        BF_Log.Error(e.Message);
                    }

                    // Session-level codes are handled only once the pool manager has loaded. They
                    // show a system popup and leave the loop without calling Success or Error, but
                    // Finish and Despawn below still run.
                    if (responseInfo != null && BF_PoolManager.Instance.bLoaded)
                    {
                        if (responseInfo.code == (int)ProtocolResult.ForceLogoutRequired ||
                            responseInfo.code == (int)ProtocolResult.MaintenanceTimeError ||
                            responseInfo.code == (int)ProtocolResult.AdbanLogin ||
                            responseInfo.code == (int)ProtocolResult.AppUpdateRequie)
                        {
                            SetServerResult(responseInfo.code);
                            break;
                        }
                    }

                    // A reply that failed to deserialize, or an HTTP state other than a clean
                    // success, shows a network-failure popup. ReturnValue 0 from that popup
                    // resends the request; otherwise the task gets an error result.
                    if (responseInfo == null || IsInvalidResponse(request))
                    {
                        var wait = SetServerResult((int)ProtocolResult.ClientNetworkRequestFail);
                        yield return wait;

                        if (wait.ReturnValue == 0) continue;

                        var responseError = new TR
                        {
                            code = (int)(ProtocolResult.ClientNetworkRequestFail)
                        };

                        task.Error(responseError);
                    }
                    else
                    {
                        // The token is refreshed before the code is checked, so even responses
                        // that are not Fine update it.
                        if (response.HasHeader(FFT))
                            _header[FFT] = response.GetFirstHeaderValue(FFT);

                        if (responseInfo.code == (int)ProtocolResult.Fine)
                        {
                            ProcessGame(response);

                            if (this.OnPreSuccess != null)
                                this.OnPreSuccess(responseInfo);

                            task.Success(responseInfo);
                        }
                        else
                        {
                            // When the caller registered no error callback, the localized popup
                            // from DefaultErrorHandler is shown instead.
                            if (task.HasErrorCallback()) task.Error(responseInfo);
                            else DefaultErrorHandler(responseInfo);
                        }
                    }
                }

                // Every path that does not `continue` arrives here, so each request completes
                // exactly once.
                break;
            }

            task.Finish();

            // After this the next Spawn of the same type can hand out this instance again, and its
            // Context still holds the old field values.
            ProtocolServicePool.Despawn(desc.Service);
        }

        /// <summary>
        /// Later requests go out without fft until some response sets it again.
        /// </summary>
        public void DeleteToken()
        {
            _header.Remove(FFT);
        }

        /// <summary>
        /// Notification counter headers. They are read only from Fine responses.
        /// </summary>
        private const string NTF_GB = "ntf-gb";
        private const string NTF_MS = "ntf-ms";
        private const string NTF_CL = "ntf-cl";
        private const string NTF_PF = "ntf-pf";

        /// <summary>
        /// Each header is optional, and values that are not integers are ignored. For example,
        /// "ntf-gb: 3" sets the mail count to 3.
        /// </summary>
        private void ProcessGame(HTTPResponse response)
        {
            {
                if (response.HasHeader(NTF_GB))
                {
                    string val = response.GetFirstHeaderValue(NTF_GB);
                    int num = 0;
                    if (int.TryParse(val, out num))
                    {
                        GameIoc.PlayerViewModel.SetMailCount(num);
                    }
                }
            }
            {
                if (response.HasHeader(NTF_MS))
                {
                    string val = response.GetFirstHeaderValue(NTF_MS);
                    int num = 0;
                    if (int.TryParse(val, out num))
                    {
                        GameIoc.PlayerViewModel.SetMissionRewardCount(num);
                    }
                }
            }
            {
                if (response.HasHeader(NTF_CL))
                {
                    string val = response.GetFirstHeaderValue(NTF_CL);
                    int num = 0;
                    if (int.TryParse(val, out num))
                    {
                        GameIoc.PlayerViewModel.SetFishCollectionRewardCount(num);
                    }
                }
            }
            {
                if (response.HasHeader(NTF_PF))
                {
                    string val = response.GetFirstHeaderValue(NTF_PF);
                    int num = 0;
                    if (int.TryParse(val, out num))
                    {
                        GameIoc.PlayerViewModel.SetPartnerFishingResultCount(num);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the loading UI, pushes a system popup and returns that popup's WaitForRun so
        /// CoRequest can yield on it. CoRequest treats a ReturnValue of 0 as "retry".
        /// </summary>
        private WaitForTask<int> SetServerResult(int _resultCode)
        {
            BF_UiManager.Instance.SetLoading(false);

            string title = BF_Localization.Instance.GetTextCommon("Common_Notify");
            string contents = BF_Localization.Instance.GetProtocolResult(_resultCode);

            BasePopup popup = FlowNavigationHelper.PushSystem<BasePopup>("Popup");

            switch (_resultCode)
            {
                case (int)ProtocolResult.ForceLogoutRequired://강제 로그아웃대상. 앱 재시작.
                    BF_App.Instance.isAppRestart = true;
                    popup.Open(ePopupType.ButtonType1, contents, title, ()=>
                    {
                        BF_App.Instance.RestartApp();
                    });
                    break;

                case (int)ProtocolResult.ClientNetworkRequestFail://내부 커넥션 에러 처리.
                    popup.Open(ePopupType.ButtonType1, contents, title);
                    break;

                case (int)ProtocolResult.MaintenanceTimeError://게임 점검. 앱 재시작.
                    BF_App.Instance.isAppRestart = true;
                    popup.Open(ePopupType.ButtonType1, contents, title, () => {
                        BF_App.Instance.RestartApp();
                    });
                    break;

                case (int)ProtocolResult.AdbanLogin://계정 이상. 앱 종료
                    popup.Open(ePopupType.ButtonType1, contents, title, () => {
                        Application.Quit();
                    });
                    break;

                case (int)ProtocolResult.AppUpdateRequie://업데이트 필요.
                    BF_App.Instance.PopupAppUpdateNoti();
                    break;

                default:
                    popup.Open(ePopupType.ButtonType1, contents, title);
                    break;
            }

            return popup.WaitForRun;
        }

        /// <summary>
        /// Content-Type is always JSON, even when the body is encrypted. skipToken drops only the
        /// fft entry.
        /// </summary>
        private void FillHeader(HTTPRequest request, bool skipToken = false)
        {
            request.AddHeader("Content-Type", "application/json");

            foreach (var pair in _header)
            {
                if (skipToken)
                    if (pair.Key == FFT)
                        continue;
                request.AddHeader(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Fields are serialized by Newtonsoft under their own names. When IsEncrypt is set, the
        /// body becomes the Base64 ciphertext, or an empty string if AES.Encode fails.
        /// </summary>
        private string GetRequestMsg(RequestContextBase requestParam, string url)
        {
            string msg = JsonConvert.SerializeObject(requestParam);

            if(BF_App.Instance.IsEncrypt)
            {
                return AES.Encode(msg, BF_App.Instance.CryptoIV, BF_App.Instance.CryptoKey);
            }

            return msg;
        }

        /// <summary>
        /// A failed decode yields an empty string, which deserializes to null. CoRequest then
        /// handles that null as an invalid response.
        /// </summary>
        private string GetResponseMsg(string text)
        {
            string result = text;
            if(BF_App.Instance.IsEncrypt)
            {
                result = AES.Decode(text, BF_App.Instance.CryptoIV, BF_App.Instance.CryptoKey);
            }

            return result;
        }

        /// <summary>
        /// BF_App's serverUrl overrides the Inspector list. For example, with serverUrl empty and
        /// _eServerType set to QA, the URL is _serverUrl[1] followed by "/bag".
        /// </summary>
        private string GetUrl(ProtocolServiceBase service)
        {
            if (string.IsNullOrEmpty(BF_App.Instance.serverUrl))
            {
                return _serverUrl[(int)_eServerType] + service.Url;
            }
            else
            {
                return BF_App.Instance.serverUrl + service.Url;
            }
        }

        private void SetIndicator(bool visible)
        {
            BF_UiManager.Instance.SetLoading(visible);
        }

        /// <summary>
        /// Returns true unless the state is Finished and the response status reports success.
        /// States not listed here also count as invalid.
        /// </summary>
        private bool IsInvalidResponse(HTTPRequest request)
        {
            bool error = true;

            switch (request.State)
            {
                
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    if (request.Response.IsSuccess) {
                        error = false;
                    }
                    else
                    {
                        string message = string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                            request.Response.StatusCode,
                                            request.Response.Message,
                                            request.Response.DataAsText);
                    }
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                case HTTPRequestStates.Error:
                    string msg = "Request Finished with Error! " + (request.Exception != null ?  request.Exception.Message + "\n" + request.Exception.StackTrace : "No Exception");
                    BF_Log.Error(msg);
                    break;

                // The request aborted, initiated by the user.
                case HTTPRequestStates.Aborted:
                    BF_Log.Error("Request Aborted!");
                    break;

                // Ceonnecting to the server is timed out.
                case HTTPRequestStates.ConnectionTimedOut:
                    BF_Log.Error("Connection Timed Out!");
                    break;

                // The request didn't finished in the given time.
                case HTTPRequestStates.TimedOut:
                    BF_Log.Error("Processing the request Timed Out!");
                    break;
            }
            return error;
        }

        /// <summary>
        /// Shows the localized text for the code with an empty title. callBack runs when the popup
        /// button is pressed.
        /// </summary>
        public static void DefaultErrorHandler(ResponseContextBase res, Action callBack = null)
        {
            var result = BF_Localization.Instance.GetProtocolResult(res.code);

            BF_PopupManager.Open(ePopupType.ButtonType1, result, string.Empty, callBack);
        }

        public static void DefaultErrorHandler(int resCode, Action callBack = null)
        {
            var result = BF_Localization.Instance.GetProtocolResult(resCode);

            BF_PopupManager.Open(ePopupType.ButtonType1, result, string.Empty, callBack);
        }

        /// <summary>
        /// The order must match the _serverUrl array, because GetUrl indexes it with the numeric
        /// value.
        /// </summary>
        public enum eServerType
        {
            Develop,
            QA,
            Live
        }
    }
}

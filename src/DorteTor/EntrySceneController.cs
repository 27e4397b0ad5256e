/*
 * Holds app start until the Android storage permission is granted and, if the app uses an
 * expansion (OBB) file, until that file is present, then moves to the GDPR scene. Initialize
 * stores the parameters and starts a coroutine. The coroutine waits for the app singleton to
 * finish its own init, then checks WRITE_EXTERNAL_STORAGE two seconds later. If the permission is
 * granted, control goes to CoInitialize, either directly or through ObbCheck, which polls until
 * the main OBB path exists. If it is denied, the rationale check shows an info popup or requests
 * the permission directly. PermissionInfoPop hides that popup and sends the request, and
 * PermissionPopClose quits the app.
 */
using System;
using System.Collections;
using BaseFrame;
using Garroren.Libs.Android;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace DorteTor
{
    public class EntrySceneController : SceneController
    {
        [SerializeField] private GameObject permissionCancelPopObj;
        [SerializeField] private Text permissionCancleText;
        [SerializeField] private GameObject permissionInfoPopObj;
        [SerializeField] private Text permissionInfoText;

        /// <summary>
        /// Permission helper singleton. It is fetched in Awake, and every permission call runs
        /// later from a delayed Invoke.
        /// </summary>
        private Garroren.Libs.Android.Permissions checker;

        /// <summary>
        /// Stored by Initialize so that CoInitialize can hand it to the base class once the
        /// permission and OBB checks are done.
        /// </summary>
        private Parameters _parameters;

        /// <summary>
        /// Expansion file directory found by ObbCheck and reused by ColoadLevel while it polls.
        /// </summary>
        private string expPath;
        /// <summary>
        /// Collects diagnostic lines from log, each ending with a newline.
        /// </summary>
        private string logtxt;

        public void Awake()
        {
            checker = Permissions.Instance;
        }

        public override void Initialize(Parameters parameters)
        {
            // Turning both popups on and then off makes Unity run their first activation now, and
            // leaves them hidden until a permission result shows one.
            permissionCancelPopObj.SetActive(true);
            permissionInfoPopObj.SetActive(true);

            permissionCancelPopObj.SetActive(false);
            permissionInfoPopObj.SetActive(false);

            _parameters = parameters;

            StartCoroutine(InitPermission());
        }

        private IEnumerator InitPermission()
        {
            // Polls every 10 ms until the app singleton reports that its initialization is
            // finished.
            while (!BF_App.Instance.bInit)
                yield return new WaitForSeconds(0.01f);

            // Invoke finds the method by its name string, so renaming CheckPermission breaks this
            // call. The call runs two seconds later.
            Invoke("CheckPermission", 2);
        }
        
        private IEnumerator CoInitialize()
        {
            // Base scene initialization runs only here, after the permission (and the OBB file, if
            // used) are settled. One frame is yielded before the loading stepper is set and the
            // GDPR scene is loaded.
            base.Initialize(_parameters);
            yield return null;
            MonoBehaviourSingleton<FlowNavigation>.Instance.LoadingStepper = BF_UiManager.Instance;
            FlowNavigationHelper.ChangeScene(eScene.Gdpr);
        }

        public int GetSDKLevel()
        {
            // Reads android.os.Build.VERSION.SDK_INT through JNI; "I" is the JNI type signature
            // for int.
            IntPtr versionClass = AndroidJNI.FindClass("android.os.Build$VERSION");
            IntPtr sdkFieldId = AndroidJNI.GetStaticFieldID(versionClass, "SDK_INT", "I");
            return AndroidJNI.GetStaticIntField(versionClass, sdkFieldId);
        }

        private void CheckPermission()
        {
            // If granted, this continues to ObbCheck or straight to scene init, depending on
            // BF_App.useObb. If not granted, it goes to CheckRationale.
            checker.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE", (permission, grated) =>
            {
                if (!grated)
                {
                    CheckRationale();
                }
                else
                {
                    if (BF_App.Instance.useObb)
                    {
                        ObbCheck();                        
                    }
                    else
                        StartCoroutine(CoInitialize());
                }
            });
        }

        private void CheckRationale()
        {
            checker.CheckRationale("android.permission.WRITE_EXTERNAL_STORAGE",
                (permission, result) =>
                {
                    // When no rationale is needed and the IsFirstJoin flag is unset, this counts
                    // as the first launch: the flag is stored and the info popup is shown. On
                    // later launches the system request is sent directly, without the popup.
                    if (!result)
                    {
                        if (!BF_PlayerPrefs.GetBool("IsFirstJoin"))
                        {
                            BF_PlayerPrefs.SetBool("IsFirstJoin",true);
                            permissionInfoPopObj.SetActive(true);
                            // The localized text holds literal backslash-n sequences. Replacing
                            // them with real newlines lets the label break lines, and a second
                            // pass changes nothing.
                            var replaceStr = permissionInfoText.text;
                            permissionInfoText.text = replaceStr.Replace("\\n", "\n");
                        }
                        else
                            RequestPermissions();
                    }
                    else
                    {
                        // When a rationale is needed, the info popup is shown every time;
                        // PermissionInfoPop later hides it and sends the request.
                        permissionInfoPopObj.SetActive(true);
                        var replaceStr = permissionInfoText.text;
                        permissionInfoText.text = replaceStr.Replace("\\n", "\n");                        
                    }
                });
        }

        private void RequestPermissions()
        {
            // Requests one permission with request code 0, so datas[0] is the only result read. A
            // null result quits the app, and a denial shows the cancel popup.
            checker.RequestPermissions(new[] { "android.permission.WRITE_EXTERNAL_STORAGE" }, 0, datas =>
                {
                    if (datas != null)
                    {
                        if (datas[0].granted)
                        {
                            if (BF_App.Instance.useObb)
                            {
                                ObbCheck();
                            }
                            else
                            {
                                StartCoroutine(CoInitialize());
                            }    
                        }
                        else
                        {
                            permissionCancelPopObj.SetActive(true);
                            var replaceStr = permissionCancleText.text;
                            permissionCancleText.text = replaceStr.Replace("\\n", "\n");
                        }
                    }
                    else
                    {
                        BF_App.Instance.GameQuit();
                    }
                });
        }

        /// <summary>
        /// Ends the app instead of continuing without the permission.
        /// </summary>
        public void PermissionPopClose()
        {
            BF_App.Instance.GameQuit();
        }

        private void ObbCheck()
        {
            // Off Android the method returns without starting any scene load.
            if (!GooglePlayDownloader.RunningOnAndroid()) {
                return;
            }   
            
            expPath = GooglePlayDownloader.GetExpansionFilePath();
            
            // A null path is only logged; nothing further starts in that case.
            if (expPath == null) {
                log("Use GooglePlayDownloader only on Android device! " + expPath);
            }
            else {
                var mainPath  = GooglePlayDownloader.GetMainOBBPath(expPath);
                var patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
                log("expPath = " + expPath);
                log("Main = " + mainPath);
                // Logs the main file path relative to expPath; for example, "/x/obb" and
                // "/x/obb/main.obb" log "/main.obb".
                if (mainPath != null)
                    log("Main = " + mainPath.Substring(expPath.Length));
                log("patch = " + patchPath);

                // With no main file yet, a download is started and ColoadLevel polls for the file.
                // If the file is already present, ColoadLevel still waits one 0.5 s tick before
                // finding it and moving on.
                if (mainPath == null)
                {
                    log("Fetch Obb Start");
                    GooglePlayDownloader.FetchOBB();
                    log("Main = " + mainPath);
                    StartCoroutine(ColoadLevel());
                }
                else
                {
                    StartCoroutine(ColoadLevel());
                }
            }    
        }
        
        private void log(string t) {
            logtxt += t + "\n";
        }

        private IEnumerator ColoadLevel()
        {
            string mainPath;
            // Checks every half second and leaves only once GetMainOBBPath returns a path. The
            // patch path is logged but not waited for.
            do {
                yield return new WaitForSeconds(0.5f);
                mainPath  = GooglePlayDownloader.GetMainOBBPath(expPath);
                var patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
                log("waiting mainPath " + mainPath);
                log("waiting patchPath " + patchPath);
            } while (mainPath == null);
            log("Success");
            StartCoroutine(CoInitialize());
        }

        public void PermissionInfoPop()
        {
            // Hides the info popup before the system permission request is shown.
            permissionInfoPopObj.SetActive(false);
            RequestPermissions();
        }
    }
} 

/*
 * Looks up the device's country code through an Android Java plugin class. GetCountryCode reads
 * two codes from the plugin's static methods: the SIM card country and the OS country. It returns
 * the SIM country when one is present. When osDeep is true and the SIM value is empty, it uses the
 * OS country instead. If the chosen value is still empty, it returns the default "kr". GetCountry
 * is the entry point other code calls, for example the cross-promotion request.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class BF_DeviceLocale : MonoBehaviour
{
    public enum Language
    {
        KO,
        EN,
        JA,
        CN,
        TW,
        TH,
        Unknow
    }

    public enum Country
    {
        KR,
        US,
        JP,
        CN,
        TW,
        TH,
        Unknow
    }

    private const string AndroidLocaleKr = "ko";
    private const string AndroidLocaleJp = "ja";
    private const string AndroidLocaleUs = "en";
    private const string AndroidLocaleTw = "zh";
    private const string AndroidLocaleTh = "th";

    private const string iOSLocaleKo = "ko";
    private const string iOSLocaleJa = "ja";
    private const string iOSLocaleEn = "en";
    private const string iOSLocaleZhHans = "zh-Hans";
    private const string iOSLocaleZhHant = "zh-Hant";
    private const string iOSLocaleTh = "th";

    /// <summary>
    /// "__Internal" resolves these functions inside the running process rather than from a separate
    /// library, the form Unity uses for statically linked native plugins; each returns a code as a
    /// string.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    extern public static string UnityLocale_GetISOLanguage();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    extern public static string UnityLocale_GetSimISOCountry();
    [System.Runtime.InteropServices.DllImport("__Internal")]
    extern public static string UnityLocale_GetISOCountry();

    public static string GetCountry()
    {
        // Always passes osDeep as false, so this returns the SIM country or "kr" and never the OS
        // country.
        return GetCountryCode(false).ToString();
    }

    public static string GetCountryCode(bool osDeep = false)
    {
        // Default returned when no usable code is found, for example with no SIM and osDeep false.
        string _countryCode = "kr";
        string _simIso = string.Empty;

        string _countryCodeOS = string.Empty;

        AndroidJavaClass _activity = new AndroidJavaClass("com.StarFish.UnityAndroidPlugin.UnityLocale");

        _simIso = _activity.CallStatic<string>("getSimCountryIso");
        _countryCodeOS = _activity.CallStatic<string>("getCountry");

        // The OS country only replaces an empty SIM value when the caller asks for it; a non-empty
        // SIM value always wins.
        if (string.IsNullOrEmpty(_simIso) && osDeep)
        {
            _simIso = _countryCodeOS;
        }
        if (!string.IsNullOrEmpty(_simIso))
        {
            try
            {
                _countryCode = _simIso;
            }
            catch
            {
                _countryCode = "error";
            }
        }

        return _countryCode;
    }
}

/*
 * Reads device, platform and hardware details from Unity's SystemInfo and Application and exposes
 * them as static properties and checks. USER_ID is built from UDID, and GetUUID keeps its own
 * random identifier in PlayerPrefs so the value stays the same across launches. The platform
 * checks all compare against Platform, which IsMobileDevice combines.
 */
using System;
using System.Text;
using UnityEngine;

public static class BF_SystemInformation
{
    /// <summary>
    /// 유저 id
    /// </summary>
    public static string USER_ID
    {
        get {
            // The input must have at least 12 characters, or Substring throws
            // ArgumentOutOfRangeException. For a 40-character identifier, this returns its final
            // 12 characters in upper case.
            string tUDID = UDID.ToUpper();
            tUDID = tUDID.Substring(tUDID.Length - 12);
            return tUDID;
        }
    }

    /// <summary>
    /// UDID
    /// </summary>
    public static string UDID
    {
        get
        {
            // Unity's device identifier. USER_ID is derived from it.
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    public static string GetUUID()
    {
        // A stored empty string counts the same as no value, so a fresh identifier is generated
        // then.
        string savedUUID = PlayerPrefs.GetString("UUID", string.Empty);
        if (savedUUID != string.Empty)
        {
            return savedUUID;
        }
        // Produces 32 hexadecimal characters with the hyphens removed. The identifier is stored
        // and saved at once, so later calls return it unchanged.
        string uuid = Guid.NewGuid().ToString().Replace("-", string.Empty);
        PlayerPrefs.SetString("UUID", uuid);
        PlayerPrefs.Save();
        return uuid;
    }

    /// <summary>
    /// 언어
    /// </summary>
    public static SystemLanguage Language
    {
        get
        {
            return Application.systemLanguage;
        }
    }

    /// <summary>
    /// Platform
    /// </summary>
    public static RuntimePlatform Platform
    {
        get
        {
            return Application.platform;
        }
    }

    /// <summary>
    /// 현재 OS이름
    /// </summary>
    public static string OSName
    {
        get
        {
            return SystemInfo.operatingSystem;
        }
    }

    /// <summary>
    /// 비디오 메모리 사이즈
    /// </summary>
    public static int GraphicsMemorySize
    {
        get
        {
            return SystemInfo.graphicsMemorySize;
        }
    }

    /// <summary>
    /// 시스템 메모리
    /// </summary>
    public static int SystemMemorySize
    {
        get
        {
            return SystemInfo.systemMemorySize;
        }
    }

    /// <summary>
    /// 프로세서 이름
    /// </summary>
    public static string ProcessorType
    {
        get
        {
            return SystemInfo.processorType;
        }
    }

    /// <summary>
    /// 쉐이더 레벨
    /// </summary>
    public static int ShaderLevel
    {
        get
        {
            return SystemInfo.graphicsShaderLevel;
        }
    }

    /// <summary>
    /// 그림자 가능유무
    /// </summary>
    public static bool FlagShadow
    {
        get
        {
            return SystemInfo.supportsShadows;
        }
    }

    /// <summary>
    /// 유니티 버전
    /// "4.2.1f4" || "2018.3.6f1"
    /// </summary>
    public static string UnityVersion
    {
        get
        {
            return Application.unityVersion;
        }
    }

    /// <summary>
    /// 디바이스 모델
    /// </summary>
    public static string DeviceModel
    {
        get
        {
            // Spaces become underscores, so a model reported as "Model X 2" is returned as
            // "Model_X_2".
            return SystemInfo.deviceModel.Replace(" ", "_");
        }
    }

    /// <summary>
    /// 여러가지로 체크 가능하여 함수형식
    /// </summary>
    public static bool IsCountry(SystemLanguage _Language)
    {
        // Compares against the system language only, not a region or country setting.
        if (Language == _Language)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 모바일 디바이스(Android, Iphone) 체크
    /// </summary>
    public static bool IsMobileDevice()
    {
        // Only Android and IPhonePlayer count as mobile. Every other platform, including the
        // editor, gives false.
        if (IsAndroid() || IsIPhone())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 안드로이드
    /// </summary>
    public static bool IsAndroid()
    {
        if (Platform == RuntimePlatform.Android)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 아이폰
    /// </summary>
    public static bool IsIPhone()
    {
        if (Platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }
        return false;
    }

}

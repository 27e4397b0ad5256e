using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 해당 프로젝트의 Build에 필요한 정보를 담고 있습니다
/// </summary>
public class BF_ProjectInformation : ScriptableObject
{
    public bool IsOBT = false;
    /// <summary>
    /// Values other than 0–2 leave the server letter empty in GetDisplayBuildVersion.
    /// </summary>
    public int ServerType = 0;      // 0 : Dev, 1 : QA, 2 : Live

    /// <summary>
    /// Header only labels the inspector and does not change serialization.
    /// </summary>
    [Header("========== iOS Settings ==========")]
    public iOSProjectInfo ios;
    [Serializable]
    public class iOSProjectInfo
    {
        /// <summary>
        /// iOS Release 빌드시 Scripting Define Symbols
        /// </summary>
        public string ScriptingDefineSymbols = "NO_GPGS";

        /// <summary>
        /// iOS Debug 빌드시 Scripting Define Symbols
        /// </summary>
        public string ScriptingDefineSymbolsDev = "NO_GPGS;BF_LOG;BB_DEBUG;BB_CHEAT;";

        /// <summary>
        /// iOS 인 경우의 Full Path를 사용해야 합니다
        /// </summary>
        public string AppIconSetPath = "Builder/iOS Components/AppIcon.appiconset";

        /// <summary>
        /// iOS 인 경우의 Full Path를 사용해야 합니다
        /// </summary>
        public string LaunchImagePath = "Builder/iOS Components/LaunchImage.launchimage";

        /// <summary>
        /// Entitlements Files
        /// </summary>
        public string EntitlementsPath = "Builder/iOS Components/Entitlements";

        /// <summary>
        /// App Controller 
        /// </summary>
        public string AppControllerPath = "Builder/iOS Components/AppController";


        /// <summary>
        /// Apple 개발자 acc 에서 제공되는 Apple Team ID 
        /// </summary>
        public string DevelopmentTeam = "YOUR_TEAM_ID";

        /// <summary>
        /// 최소의 iOS 버전 ( 7.0 )
        /// </summary>
        public string TargetOSVersionString = "7.0";

        /// <summary>
        /// Release 빌드시 Required to link 에 추가되는 항목들: 필요하면 추가하여 사용
        /// </summary>
        public List<string> RequiredFrameworkList = new List<string>()
        {
            "StoreKit.framework",
            "CloudKit.framework"
        };

        /// <summary>
        /// Release Build 시 서명을 위한 Provisioning Profile 정보
        /// </summary>
        public BuildConfig ReleaseBuildConfig = new BuildConfig("bbt-production.entitlements", "bbt_dis", "iPhone Distribution: VELROVO (YOUR_TEAM_ID)");
        /// <summary>
        /// Debug Build 시 서명을 위한 Provisioning Profile 정보
        /// </summary>
        public BuildConfig DebugBuildConfig = new BuildConfig("bbt-development.entitlements", "bbt_dev", "iPhone Developer: Jane Doe (YOUR_DEVELOPER_ID)");
    }

    /// <summary>
    /// The three signing settings for one iOS build: entitlements file name, provisioning profile
    /// specifier and code sign identity.
    /// </summary>
    [Serializable]
    public class BuildConfig
    {
        public string EntitlementsFileName = "";
        public string ProvisioningProfileSpecifier = "";
        public string CodeSignIdentity = "";

        public BuildConfig(string _entitlementsFileName, string _provisioningProfileSpecifier, string _codeSignIdentity)
        {
            EntitlementsFileName = _entitlementsFileName;
            ProvisioningProfileSpecifier = _provisioningProfileSpecifier;
            CodeSignIdentity = _codeSignIdentity;
        }
    }

    [Header("========== Android Settings ==========")]
    public AndroidProjectInfo aos;
    [Serializable]
    public class AndroidProjectInfo
    {
        public int androidBuildSystem = 1;

        /// <summary>
        /// Android Release/Debug 빌드시 Scripting Define Symbols
        /// </summary>
        public string ScriptingDefineSymbols = "USE_CAMERA_CONTROLLER";
        /// <summary>
        /// Semicolon-separated, as Unity's Scripting Define Symbols field expects. This list is the
        /// Release one plus BF_LOG.
        /// </summary>
        public string ScriptingDefineSymbolsDev = "USE_CAMERA_CONTROLLER;BF_LOG";

        /// <summary>
        /// Project Setting에서 사용할 Keystore 위치와 암호정보
        /// </summary>
        public string keystoreName = "Builder/Android Components/Keystore/YOUR_KEYSTORE.keystore";
        public string keystorePass = "YOUR_KEYSTORE_PASSWORD";
        public string keyaliasName = "YOUR_KEY_ALIAS";
        public string keyaliasPass = "YOUR_KEY_ALIAS_PASSWORD";

        /// <summary>
        /// TargetSdkVersion Flatform Version
        /// </summary>
        public int TargetSdkVersion = 26;

        /// <summary>
        /// FTP 주소
        /// </summary>
        public string FTPHost = "ftp://203.0.113.10:4616/DorteTor/ANDROID/Release/";

        /// <summary>
        /// FTP ID
        /// </summary>
        public string FTPUserName = "fenneto";

        /// <summary>
        /// FTP PW
        /// </summary>
        public string FTPPassword = "YOUR_FTP_PASSWORD";
    }

    /// <summary>
    /// 프로젝트의 회사 이름
    /// </summary>
    public string CompanyName = "FenneTo";
    /// <summary>
    /// 프로젝트의 이름 ( 출력 용 )
    /// </summary>
    public string ProductName = "Empty ProductName";
    /// <summary>
    /// Bundle ID
    /// </summary>
    public string ApplicationIdentifier = "com.fenneto.xxx";

    /// <summary>
    /// 프로젝트의 버전 정보
    /// </summary>
    public string BundleVersion = "0.0.0";
    /// <summary>
    /// 빌드 번호
    /// </summary>
    public int BundleCode = 1;

    /// <summary>
    /// (예: Ver 1.0)
    /// </summary>
    /// <returns></returns>
    public string GetDisplayVersion()
    {
        // e.g. BundleVersion "1.2.0" gives "Ver 1.2.0".
        return string.Format("Ver {0}", BundleVersion);
    }

    public string GetDisplayBuildVersion()
    {
        string _serverType = string.Empty;

        switch (ServerType)
        {
            case 0:
                _serverType = "D";
                break;
            case 1:
                _serverType = "Q";
                break;
            case 2:
                _serverType = "L";
                break;
        }

        // e.g. "1.2.0", code 5 and ServerType 2 give "Ver 1.2.0.5.L". An unknown ServerType gives
        // "Ver 1.2.0.5." with a trailing dot.
        return string.Format("Ver {0}.{1}.{2}", BundleVersion, BundleCode, _serverType);
    }

    /// <summary>
    /// (예: 1.0)
    /// </summary>
    /// <returns></returns>
    public string GetBundleVersion()
    {
        return BundleVersion;
    }

    /// <summary>
    /// (예: 3)
    /// </summary>
    /// <returns></returns>
    public int GetVersionCode()
    {
        return BundleCode;
    }
}

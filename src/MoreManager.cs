/*
 * Builds a list of other games to promote from a JSON catalogue fetched over HTTP, filtered by
 * platform, country and this app's own id. It caches each icon and six frame images under
 * persistentDataPath and reports when everything is ready. Awake, or NativeMoreSet from the native
 * side, calls connect_cdn, which resets state and starts getJson. setMoreJson then queues
 * downloads through setEtcProc and iconDownload, and each finished file bumps a counter and calls
 * package_install_check, which sets m_bDownloadDone once every file exists and decodes. Callers
 * then use isMoreViewOk and getIconlist.
 */
using System.Collections;
using System.IO;
using System;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using BaseFrame;

public class MoreManager : MonoBehaviour
{
	private static MoreManager _instance = null;

	public enum MOBI_EXIST
	{
		_none_exist,
		_exist
	};

	enum MOBI_IMGTYPE
	{
		_webp,
		_png
	};

	enum MOBI_OS
	{
		_aos,
		_ios
	};

	public enum MOBI_SCREEN
	{
		_row,
		_col
	};

	/// <summary>
	/// Creates a persistent GameObject when no instance exists yet. AddComponent runs Awake at
	/// once, and Awake also assigns _instance. The coroutines reach shared state through this
	/// property, not through this.
	/// </summary>
	public new static MoreManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject();
				DontDestroyOnLoad(go);
				go.name = "MoreManager";
				_instance = go.AddComponent<MoreManager>();
			}
			return _instance;
		}
	}


	private MOBI_OS m_cOs = MOBI_OS._aos;
	public MOBI_SCREEN m_cScreen = MOBI_SCREEN._col;
	private string m_strImgFormat;
	private bool m_bDownloadDone = false;
	private bool m_bFirstIconCall = true;
	private bool m_bPushStart = false;

	private string m_strInfo = String.Empty;
	private string m_strCountry = String.Empty;
	/// <summary>
	/// Percentage chance, from 1 to 100, of showing the screen on the first isMoreViewOk call. The
	/// JSON RATE field overwrites it.
	/// </summary>
	private int m_nViewRate = 10;
	private int m_nDownloadIconCnt = 0;         //다운로드 완료 개수 카운트
	private int m_nDownloadEtcCnt = 0;          //다운로드 완료 개수 카운트

	private List<string> m_strInstallList = new List<string>();    //패키지명 리스트
	/// <summary>
	/// Until package_install_check finishes, nExist means the icon file is cached; afterwards it
	/// means the package is installed on the device.
	/// </summary>
	private List<IconInfo> m_IconinfoVector = new List<IconInfo>(); //다운로드한 정보 (파일명)

	private struct etcInfo
	{
		public MOBI_EXIST nExist;      //기타 리소스 파일에 대한 존재 유무
		public string strfile;
	}

	public struct MoreEtcImgInfo
	{
		public string strBackgroundfile;
		public string strGotitfile;
		public string strBtnbackfile;
		public string strMorebtnfile;
		public string strStartbtnfile;
		public string strXbtnfile;
	}

	/// <summary>
	/// Slots in order: 0 background, 1 got-it, 2 icon back, 3 more button, 4 start button, 5 X
	/// button. getIconlist copies them out in this same order.
	/// </summary>
	private etcInfo[] g_etcInfo = new etcInfo[6];           //기타 리소스 파일 정보
	private MoreEtcImgInfo m_MoreEtcImgInfo;				//기타 리소스 파일 (파일명)

	public struct IconInfo
	{
		public MOBI_EXIST nExist;     //CDN 리소스와 파일에 대한 존재 유무
		public string strPackage;
		public string strImgfile;
	}

	private void Awake()
	{
		m_cOs = MOBI_OS._aos;
		m_cScreen = MOBI_SCREEN._col;
		m_bDownloadDone = false;
		m_bFirstIconCall = true;
		m_bPushStart = false;
		m_strInfo = String.Empty;
		m_strCountry = String.Empty;
		m_nViewRate = 10;
		m_nDownloadIconCnt = 0;
		m_nDownloadEtcCnt = 0;
		m_strInstallList.Clear();

		// Only the first MoreManager to wake becomes the shared instance; the reset fields above
		// run for every copy.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}

        // The BF_App.isMoregame flag makes the installed-app query and the CDN fetch run only
        // while that flag is still false, so later Awakes skip them.
        if (BF_App.isMoregame == false)
        {
			AndroidNativeFunctions.GetInstalledApps();
			BF_App.isMoregame = true;

			MOBI_OS os = MOBI_OS._aos;
			string bundleIDForXML = string.Empty;
			os = MOBI_OS._aos;
			bundleIDForXML = "com.velrovo.fishingfirst";

			connect_cdn(os, MOBI_IMGTYPE._png, MOBI_SCREEN._col, bundleIDForXML,
						BF_DeviceLocale.GetCountry(), "https://cdn.example/new_morelist/arcade/morelist.json", false);
		}
	}

	public void closeInstance()
	{
		if (_instance)
		{
			_instance = null;
		}
	}

	private void connect_cdn(MOBI_OS p_nOs, MOBI_IMGTYPE p_nImgType, MOBI_SCREEN p_nScreen, string p_strInfo, string p_strCountry, string p_strConnectUrl, bool p_bPushStart)
	{
		// A country of "none" is treated as unknown. An empty country later excludes every package
		// that has an allow or deny list.
		if (true == p_strCountry.Equals("none"))
		{
			p_strCountry = string.Empty;
		}

		m_bDownloadDone = false;
		m_bFirstIconCall = true;
		m_bPushStart = p_bPushStart;
		m_nViewRate = 10;
		m_nDownloadIconCnt = 0;
		m_nDownloadEtcCnt = 0;
		m_IconinfoVector.Clear();

		// Clears all six frame slots so paths from an earlier connect are not counted toward
		// completion.
		for (short i = 0; i < 6; i++)
		{
			g_etcInfo[i].nExist = MOBI_EXIST._none_exist;
			g_etcInfo[i].strfile = string.Empty;
		}
		m_cOs = p_nOs;
		m_cScreen = p_nScreen;

		if (MOBI_IMGTYPE._webp == p_nImgType)
			m_strImgFormat = ".webp";
		else
			m_strImgFormat = ".png";


		m_strInfo = p_strInfo;
		if (null != p_strCountry)
		{
			m_strCountry = p_strCountry;
		}
		else
		{
			m_strCountry = string.Empty;
		}
		// The fetch is asynchronous. m_bDownloadDone stays false until the whole download chain
		// completes.
		StartCoroutine(getJson(p_strConnectUrl));

	}

	/// <summary>
	/// 코루틴 JSON 다운로드
	/// </summary>
	/// <param name="url"></param>
	/// <returns></returns>
	private IEnumerator getJson(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// On a network error nothing is parsed, and the manager stays not done for this session.
		if (www.error != null)
		{
			yield break;
		}
		else
		{
			string jsonString = www.text;
			if (!String.IsNullOrEmpty(jsonString))
			{
				try
				{
					setMoreJson(jsonString);
				}
				catch (Exception)
				{

				}
			}
		}
		www.Dispose();
		www = null;
	}

	// 스타트 화면 출력 체크 (m_nViewRate 값에 따라 빈도수 조정됨)
	public bool isMoreViewOk()
	{
		// Only the first call rolls the dice. Random.Range(0, 100) gives 0 to 99, so with a rate
		// of 10 the roll plus one falls within 1 to 10 ten times in 100. Later calls simply report
		// whether downloads finished.
		if (true == m_bFirstIconCall)
		{
			m_bFirstIconCall = false;
			if (true == m_bPushStart)
			{
				return false;
			}
			if (true == m_bDownloadDone
			  && m_nViewRate >= UnityEngine.Random.Range(0, 100) + 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return m_bDownloadDone;
		}
	}

	// 다른 게임 아이콘 12개를 랜덤하게 추출
	public void getIconlist(ref IconInfo[] p_IconInfo, ref MoreEtcImgInfo p_moreEtcInfo)
	{
		// Does nothing until m_bDownloadDone is set, and that requires at least 12 icons.
		if (m_bDownloadDone)
		{
			p_moreEtcInfo.strBackgroundfile = g_etcInfo[0].strfile;
			p_moreEtcInfo.strGotitfile = g_etcInfo[1].strfile;
			p_moreEtcInfo.strBtnbackfile = g_etcInfo[2].strfile;
			p_moreEtcInfo.strMorebtnfile = g_etcInfo[3].strfile;
			p_moreEtcInfo.strStartbtnfile = g_etcInfo[4].strfile;
			p_moreEtcInfo.strXbtnfile = g_etcInfo[5].strfile;

			// Builds a random permutation of the icon indices. Each step picks a position from the
			// shrinking source list and shifts the rest left. For example, with len 3 and picks 1,
			// 0, 0, the result is [1, 0, 2].
			int len = m_IconinfoVector.Count;
			int[] arySrc = new int[len];
			int[] aryDst = new int[len];
			int nTemp;
			int i = 0, j = 0;

			for (i = 0; i < len; i++)
			{
				arySrc[i] = i;
			}
			for (i = 0; i < len; i++)
			{
				nTemp = UnityEngine.Random.Range(0, (len - i));
				aryDst[i] = arySrc[nTemp];
				for (j = nTemp; j < len - 1; j++)
				{
					arySrc[j] = arySrc[j + 1];
				}
			}

			// Copies the first 12 of the shuffled indices. The caller's array must hold at least
			// 12 entries.
			for (i = 0; i < 12; i++)
			{
				p_IconInfo[i].nExist = m_IconinfoVector[aryDst[i]].nExist;
				p_IconInfo[i].strPackage = m_IconinfoVector[aryDst[i]].strPackage;
				p_IconInfo[i].strImgfile = m_IconinfoVector[aryDst[i]].strImgfile;
			}
		}
	}

	private void setPackagename(string p_strPackage)
	{
		m_strInstallList.Add(p_strPackage);
		return;
	}

	// Json 처리
	private void setMoreJson(string p_strJson)
	{
		JsonData LitJsonData = null;
		JsonData ConnectedJsonData = null;
		JsonData jsonHead;
		string imageUrl;
		string allow_contry;
		string deny_contry;
		string strPackage;
		bool bHaveAllow = false;
		bool bHaveDeny = false;
		bool bInstall = false;

		LitJsonData = JsonMapper.ToObject(p_strJson);
		if (LitJsonData.Count <= 0)
		{
			return;
		}

		// DENY_APPID is a '|'-separated list of app ids. If this app's own id is on it, nothing is
		// loaded and the screen never becomes ready.
		string DenyAppid = LitJsonData["DENY_APPID"].ToString();
		if (String.IsNullOrEmpty(DenyAppid))
		{
			DenyAppid = "empty";
		}
		string[] denyStr = DenyAppid.Split('|');
		bool bDenyGame = (DenyAppid.Equals("empty") || String.IsNullOrEmpty(DenyAppid)) ? false : true;
		if (true == bDenyGame)
		{
			for (int i = 0; i < denyStr.Length; i++)
			{
				if (true == m_strInfo.Equals(denyStr[i]))
				{
					return;
				}
			}
		}

		// RATE is parsed as base 10 and replaces the default view rate.
		m_nViewRate = Convert.ToInt32(LitJsonData["RATE"].ToString(), 10);      //다른 게임 추천 빈도수

		if (MOBI_SCREEN._row == m_cScreen)
		{
			g_etcInfo[0].strfile = LitJsonData["BG_IMG_URL_ROW"].ToString(); /// 가로형
		}
		else
		{
			g_etcInfo[0].strfile = LitJsonData["BG_IMG_URL_COL"].ToString(); /// 세로형
		}


		// A blank frame image URL aborts the parse here. The six frame slots then never reach a
		// count of 6, so downloading can never finish.
		if (string.IsNullOrEmpty(g_etcInfo[0].strfile))
		{
			return;
		}
		setEtcProc(0);

		g_etcInfo[1].strfile = LitJsonData["GOTIT_IMG_URL"].ToString();
		if (string.IsNullOrEmpty(g_etcInfo[1].strfile))
		{
			return;
		}
		setEtcProc(1);

		g_etcInfo[2].strfile = LitJsonData["ICONBACK_IMG_URL"].ToString();
		if (string.IsNullOrEmpty(g_etcInfo[2].strfile))
		{
			return;
		}
		setEtcProc(2);

		g_etcInfo[3].strfile = LitJsonData["MORE_IMG_URL"].ToString();
		if (string.IsNullOrEmpty(g_etcInfo[3].strfile))
		{
			return;
		}
        setEtcProc(3);

		g_etcInfo[4].strfile = LitJsonData["START_IMG_URL"].ToString();
		if (string.IsNullOrEmpty(g_etcInfo[4].strfile))
		{
			return;
		}
        setEtcProc(4);

		g_etcInfo[5].strfile = LitJsonData["X_IMG_URL"].ToString();
		if (string.IsNullOrEmpty(g_etcInfo[5].strfile))
		{
			return;
		}
		setEtcProc(5);

		// For each PACKAGE entry, the platform chosen in connect_cdn decides which country and
		// package keys are read.
		ConnectedJsonData = LitJsonData["PACKAGE"];
		int icount = ConnectedJsonData.Count;
		for (int i = 0; i < icount; i++)
		{
			bInstall = false;
			jsonHead = ConnectedJsonData[i];
			if (MOBI_OS._aos == m_cOs)
			{
				allow_contry = jsonHead["AOS_ALLOW_CONTRY_CODE"].ToString();
				deny_contry = jsonHead["AOS_DENY_CONTRY_CODE"].ToString();
				strPackage = jsonHead["AOS_PACKAGE"].ToString();
			}
			else
			{
				allow_contry = jsonHead["IOS_ALLOW_CONTRY_CODE"].ToString();
				deny_contry = jsonHead["IOS_DENY_CONTRY_CODE"].ToString();
				strPackage = jsonHead["iOS_APPID"].ToString();
			}

			imageUrl = jsonHead["IMG_URL"].ToString();
			if (String.IsNullOrEmpty(imageUrl))
			{
				imageUrl = "empty";
			}
			if (String.IsNullOrEmpty(strPackage))
			{
				strPackage = "empty";
			}
			// Entries without a package id or an image URL are skipped.
			if (strPackage.Equals("empty") || imageUrl.Equals("empty"))
				continue;

			// "empty", "all" or a blank value mean there is no restriction of that kind.
			bHaveAllow = (allow_contry.Equals("empty") || String.IsNullOrEmpty(allow_contry)
					|| allow_contry.Equals("all")) ? false : true;
			bHaveDeny = (deny_contry.Equals("empty") || String.IsNullOrEmpty(deny_contry)
					|| deny_contry.Equals("all")) ? false : true;

			if (m_strCountry.Length == 0 && (bHaveAllow || bHaveDeny))
			{
				continue;
			}


			// Excludes this app itself from its own promotion list.
			if (m_strInfo.Equals(strPackage))
			{
				continue;
			}


			// When both lists are present, the allow list wins and the deny list is ignored.
			if (false == bHaveAllow && false == bHaveDeny)
			{
				bInstall = true;
			}
			else if (true == bHaveAllow)
			{
				string[] allow_contryList = allow_contry.Split('|');
				for (int j = 0; j < allow_contryList.Length; j++)
				{
					// Compares only the first two characters. A country of "KR" matches the entry
					// "KR" in "US|KR".
					if (string.Compare(m_strCountry, 0, allow_contryList[j], 0, 2) == 0)
					{
						bInstall = true;
						break;
					}
				}
			}
			else
			{
				bInstall = true;
				string[] deny_contryList = deny_contry.Split('|');
				for (int j = 0; j < deny_contryList.Length; j++)
				{
					if (string.Compare(m_strCountry, 0, deny_contryList[j], 0, 2) == 0)
					{
						bInstall = false;
						break;
					}
				}
			}

			if (bInstall == true)
			{
				imageUrl = imageUrl + m_strImgFormat;

				IconInfo iconInfo;

				iconInfo.nExist = MOBI_EXIST._none_exist;
				iconInfo.strPackage = strPackage;
				// The cache path is persistentDataPath plus the URL's last segment, including the
				// slash. A URL ending in "/icon1" with ".png" appended maps to persistentDataPath
				// + "/icon1.png".
				string localPath = Application.persistentDataPath + imageUrl.Substring(imageUrl.LastIndexOf("/"));
				if (File.Exists(localPath))
				{
					iconInfo.nExist = MOBI_EXIST._exist;
					iconInfo.strImgfile = localPath;
				}
				else
				{
					iconInfo.strImgfile = imageUrl;
				}


				m_IconinfoVector.Add(iconInfo);
			}
		}

		// Files already cached count right away; each missing one starts its own download
		// coroutine.
		for (int i = 0; i < m_IconinfoVector.Count; i++)
		{
			if (m_IconinfoVector[i].nExist == MOBI_EXIST._exist)
			{
				m_nDownloadIconCnt++;
			}
			else
			{
				StartCoroutine(iconDownload(m_IconinfoVector[i].strImgfile));   //Icon 다운로드
			}
		}
		// When every icon was already cached, no coroutine will call the check, so it runs here.
		if (m_nDownloadIconCnt == m_IconinfoVector.Count
		  && m_nDownloadIconCnt >= 12)
		{
			package_install_check();
		}
	}


	/// <summary>
	/// 코루틴 다른 게임 아이콘 파일 다운로드
	/// </summary>
	/// <param name="url">파일명</param>
	/// <returns></returns>
	private IEnumerator iconDownload(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// An empty response leaves this icon uncounted, so completion cannot be reached this
		// session.
		if (www.size == 0)
		{
			yield break;
		}

		{
			byte[] bytes = www.bytes;

			string localPath = Application.persistentDataPath + url.Substring(url.LastIndexOf('/'));

			File.WriteAllBytes(Application.persistentDataPath + url.Substring(url.LastIndexOf('/')), bytes);

			// Matches by the queued URL, so entries sharing one URL all switch to the cached path
			// and each is counted.
			for (int i = 0; i < Instance.m_IconinfoVector.Count; i++)
			{
				if (Instance.m_IconinfoVector[i].strImgfile.Equals(url))
				{
					IconInfo iconInfo;

					iconInfo = Instance.m_IconinfoVector[i];
					iconInfo.strImgfile = localPath;
					iconInfo.nExist = MOBI_EXIST._exist;
					Instance.m_IconinfoVector[i] = iconInfo;
					Instance.m_nDownloadIconCnt++;
				}
			}
		}
		// Only the download that brings the count up to the full list triggers the final check.
		if (Instance.m_IconinfoVector.Count == Instance.m_nDownloadIconCnt
		  && Instance.m_nDownloadIconCnt >= 12)
		{
			Instance.package_install_check();
		}
		www.Dispose();
		www = null;
		yield return null;
	}

	/// <summary>
	/// 기타 리소스 파일 확인 및 다운로드 요청
	/// </summary>
	/// <param name="p_nIdx">기타 리소스 인덱스</param>
	private void setEtcProc(int p_nIdx)
	{
		// Appends the image extension before deriving the cache file name, so the cached file
		// carries the extension too.
		g_etcInfo[p_nIdx].strfile = g_etcInfo[p_nIdx].strfile + m_strImgFormat;

		string localPath = Application.persistentDataPath + g_etcInfo[p_nIdx].strfile.Substring(g_etcInfo[p_nIdx].strfile.LastIndexOf('/'));

		if (File.Exists(localPath))
		{
			m_nDownloadEtcCnt++;
			g_etcInfo[p_nIdx].strfile = localPath;
			g_etcInfo[p_nIdx].nExist = MOBI_EXIST._exist;
		}
		else
		{
			StartCoroutine(etcIconDownload(g_etcInfo[p_nIdx].strfile));
		}
	}

	/// <summary>
	/// 기타 리소스 다운로드
	/// </summary>
	/// <param name="url">파일명</param>
	/// <returns></returns>
	private IEnumerator etcIconDownload(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.size == 0)
		{
			yield break;
		}


		{
			byte[] bytes = www.bytes;
			string localPath = Application.persistentDataPath + url.Substring(url.LastIndexOf('/'));

			File.WriteAllBytes(Application.persistentDataPath + url.Substring(url.LastIndexOf('/')), bytes);

			// Marks every frame slot that uses this URL, so repeated URLs are each counted.
			for (int i = 0; i < 6; i++)
			{
				if (g_etcInfo[i].strfile.Equals(url))
				{
					g_etcInfo[i].nExist = MOBI_EXIST._exist;
					g_etcInfo[i].strfile = localPath;
					Instance.m_nDownloadEtcCnt++;
				}
			}

		}
		// Fires once all six frame images are counted. The check itself also waits for the icons.
		if (Instance.m_nDownloadEtcCnt == 6)
		{
			Instance.package_install_check();
		}
		www.Dispose();
		www = null;
	}


	/// <summary>
	/// CDN 리소스의 다운로드 및 설치된 게임들에 대한 모든 사항이 완료되면 호출
	/// </summary>
	private void package_install_check()
	{
		// Runs only when all six frame images and every icon, at least 12 of them, are counted as
		// cached.
		if (m_nDownloadEtcCnt == 6
		  && m_nDownloadIconCnt == m_IconinfoVector.Count
		  && m_nDownloadIconCnt >= 12)
		{
			for (int i = 0; i < 6; i++)
			{
				// Each frame file must decode as an image. One that fails is deleted and its slot
				// reset, and the method returns with m_bDownloadDone still false.
				if (g_etcInfo[i].strfile.Length == 0)
					return;
				Texture2D result = null;
				byte[] resultencode = File.ReadAllBytes(g_etcInfo[i].strfile);
				if (resultencode.Length > 0)
				{
					result = new Texture2D(2, 2);
					if (!result.LoadImage(resultencode))
					{
						File.Delete(g_etcInfo[i].strfile);
						g_etcInfo[i].strfile = string.Empty;
						g_etcInfo[i].nExist = MOBI_EXIST._none_exist;
						return;
					}
				}
			}

			int nExistIconCheck = 0;
			for (int i = 0; i < m_IconinfoVector.Count; i++)
			{
				if (m_IconinfoVector[i].nExist == MOBI_EXIST._exist)
				{
					nExistIconCheck++;
				}

				// Counts cached icons, then clears nExist so it can be reused for the installed
				// flag below. An icon that fails to decode is deleted and blanked, and the method
				// returns.
				IconInfo iconInfo = m_IconinfoVector[i];
				iconInfo.nExist = MOBI_EXIST._none_exist;
				m_IconinfoVector[i] = iconInfo;
				if (iconInfo.strImgfile.Length == 0)
					return;
				Texture2D result = null;
				byte[] resultencode = File.ReadAllBytes(iconInfo.strImgfile);
				if (resultencode.Length > 0)
				{
					result = new Texture2D(2, 2);
					if (!result.LoadImage(resultencode))
					{
						File.Delete(iconInfo.strImgfile);
						iconInfo.strImgfile = string.Empty;
						m_IconinfoVector[i] = iconInfo;
						return;
					}
				}
			}

			// Every icon must have been cached, otherwise the screen is not marked ready.
			if (nExistIconCheck != m_IconinfoVector.Count)
				return;

			nExistIconCheck = 0;
			for (short i = 0; i < 6; i++)
			{
				if (g_etcInfo[i].nExist == MOBI_EXIST._exist)
				{
					nExistIconCheck++;
				}
			}
			if (nExistIconCheck != 6)
				return;

			// Marks icons whose package appears in the installed list, which was collected through
			// NativeInstallPackage.
			for (int i = 0; i < m_strInstallList.Count; i++)
			{
				for (int j = 0; j < m_IconinfoVector.Count; j++)
				{
					if (m_strInstallList[i].Equals(m_IconinfoVector[j].strPackage))
					{
						IconInfo iconInfo;
						iconInfo = m_IconinfoVector[j];
						iconInfo.nExist = MOBI_EXIST._exist;
						m_IconinfoVector[j] = iconInfo;
					}
				}
			}
			// From here on, isMoreViewOk and getIconlist serve the data.
			m_bDownloadDone = true;
		}
	}

	/// <summary>
	/// 다른 게임 목록 설정 요청
	/// </summary>
	/// <param name="data">안드로이드 플러그인으로 호출됨</param>
	private void NativeMoreSet(string data)
	{
		// Expects seven '|'-separated fields: OS key, image type, country, this app's id, JSON
		// URL, screen flag and push-start flag.
		string[] nativeMsgs = data.Split('|');

		if (7 != nativeMsgs.Length)
		{
			return;
		}

		MOBI_OS os = MOBI_OS._aos;
		bool bNoError = true;

		if (string.IsNullOrEmpty(nativeMsgs[0]) == false)
		{
			if (nativeMsgs[0].Equals("AOS_PACKAGE"))
				os = MOBI_OS._aos;
			else if (nativeMsgs[0].Equals("iOS_APPID"))
				os = MOBI_OS._ios;
			else
				bNoError = false;
		}
		else
		{
			bNoError = false;
		}

		// A screen flag of 0 selects the row layout; any other number selects the column layout.
		MOBI_SCREEN screen = (int.Parse(nativeMsgs[5]) == 0) ? MOBI_SCREEN._row : MOBI_SCREEN._col;

		MOBI_IMGTYPE imgtype = MOBI_IMGTYPE._png;

		if (string.IsNullOrEmpty(nativeMsgs[1]) == false && bNoError == true)
		{
			if (nativeMsgs[1].Equals("webp"))
				imgtype = MOBI_IMGTYPE._webp;
			else if (nativeMsgs[1].Equals("png"))
				imgtype = MOBI_IMGTYPE._png;
			else
				bNoError = false;
		}
		else
		{
			bNoError = false;
		}

		// An empty app id or JSON URL rejects the request. An empty country is allowed, and it
		// limits the list to unrestricted packages.
		if (string.IsNullOrEmpty(nativeMsgs[3]))
			bNoError = false;

		if (string.IsNullOrEmpty(nativeMsgs[4]))
			bNoError = false;

		if (bNoError == true)
		{
			// A value of 1 marks a push start, and that makes the first isMoreViewOk call return
			// false.
			bool PushStart = (int.Parse(nativeMsgs[6]) == 1) ? true : false;
			Instance.connect_cdn(os, imgtype, screen, nativeMsgs[3], nativeMsgs[2], nativeMsgs[4], PushStart);
		}
	}

	/// <summary>
	/// 다른 게임을 설치했을 때 (패키지명만 등록되고 CDN이미지 및 기타 리소스 다운로드는 진행할 필요가 없으므로 완료 처리)
	/// </summary>
	/// <param name="package">폰에 설치된 패키지명을 받아옴</param>
	public void NativeInstallPackage(string package)
	{
		// Names only take effect in the next package_install_check. Names added after
		// m_bDownloadDone is set do not mark any icon.
		if (string.IsNullOrEmpty(package) == false)
			Instance.m_strInstallList.Add(package);
	}
}

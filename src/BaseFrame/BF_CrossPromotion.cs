/*
 * Fetches a promotion list from a server and keeps a local cache of entries seen before. It
 * exposes one promotion image and a store link for the chosen entry. Init builds the request with
 * the device country, picks the cache file path and starts GetServerData, which passes the
 * response to CompareVelrovoData. If a cached entry shares a URL with the server list, its saved
 * PNG is loaded from persistent storage. Otherwise, the first server entry is added to the cache
 * and its image downloaded; on success, both the list and the image are saved.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Serializable so JsonUtility can fill the notilist array elements.
    /// </summary>
    [System.Serializable]
    public class VelrovoPromotionInfo
    {
        public string id;
        public string url;
    }

    [System.Serializable]
    public class VelrovoNotiData
    {
        /// <summary>
        /// notilistcnt is the emptiness check; a count of 0 stops processing even if notilist has
        /// items.
        /// </summary>
        public int notilistcnt;
        public VelrovoPromotionInfo[] notilist;
    }

    public class BF_CrossPromotion : BF_Singleton_MonoBehaviour<BF_CrossPromotion>
    {
        private string _crossPromotionUrl;      //교차 프로모션 연동 서버 주소
        private string _dataPath;               //교차 프로모션 로컬 임시 저장 데이터
        /// <summary>
        /// Set before the image loads; FreeDownLoad builds the store page link from it.
        /// </summary>
        private string _selectId;
        private Texture2D _textureData;


        /// <summary>
        /// Only the Velrovo type sets a URL. The request then runs asynchronously, so GetTexture
        /// returns null until the image has loaded.
        /// </summary>
        public void Init(BF_Enum.eCrossPromotionType promotionType)
        {
            // SIM country or the "kr" default, since GetCountry never uses the OS country.
            string _country = BF_DeviceLocale.GetCountry();

            //교차 프로모션 1
            if (promotionType == BF_Enum.eCrossPromotionType.Velrovo)
            {
                string _parm = string.Empty;
                _parm = string.Format("os=aos&id=YOUR_APP_ID&country={0}&screen=col", _country);
                _crossPromotionUrl = "http://promotion.example/ExtNotify/ExtNotify.aspx?" + _parm;
            }

            // The enum name prefixes the cache file, so Velrovo gives "VelrovoCrossPromotion.dat"
            // in the persistent data folder.
            string _dataName = promotionType + "CrossPromotion.dat";
            _dataPath = BF_Util.GetPathForPersistent(_dataName);

            StartCoroutine(GetServerData(promotionType));
        }

        //[BF_CrossPromotion] Texture2D 관련(Data Managing and Controlling Module) 
        #region BF_CrossPromotion

        public Texture2D GetTexture()
        {
            return _textureData;
        }

        public void FreeDownLoad()
        {
            string linkage = string.Empty;
            // Opens the store page for the selected id.
            linkage = "https://play.google.com/store/apps/details?id=" + _selectId;

            Application.OpenURL(linkage);
        }

        //서버 요청 및 코루틴 - Call
        #region Cross Promotion Function

        private IEnumerator GetServerData(BF_Enum.eCrossPromotionType promotionType)
        {
            WWW www = new WWW(_crossPromotionUrl);
            yield return www;

            // On a request error, the coroutine ends with no change to the cache, the texture or
            // _selectId.
            if (string.IsNullOrEmpty(www.error) == false)
            {
                //에러 처리
                yield break;
            }

            if (promotionType == BF_Enum.eCrossPromotionType.Velrovo)
            {
                CompareVelrovoData(www.text);
            }
        }

        private IEnumerator LoadImage(bool isServer, string path, string saveName = "", object data = null)
        {
            string _loadUrl = isServer ? path : "file:///" + path;

            WWW www = new WWW(_loadUrl);
            yield return www;

            // Cleared before the error check, so a failed load leaves GetTexture returning null
            // rather than an older image.
            _textureData = null;

            if (string.IsNullOrEmpty(www.error) == false)
            {
                //로딩 실패 시 오류
                yield break;
            }

            _textureData = www.texture;

            // Local loads stop here; only server downloads write the cache.
            if (isServer == false)
            {
                yield break;
            }

            //교차 프로모션 갱신 데이터 통합 및 그림 파일 저장
            BF_Save.SaveBinaryLocalData(_dataPath, data);
            // The list is saved just before this line, and only after a successful download, so a
            // failed download leaves the saved list unchanged. The image is stored as id.png, the
            // name the local branch later loads.
            BF_Save.SaveLocalImg(BF_Util.GetPathForPersistent(saveName), _textureData);
        }

        //인하우스 교차 프로모션 기종별 주소
        private void CompareVelrovoData(string data)
        {
            VelrovoNotiData _data;

            try
            {
                // Malformed JSON that makes JsonUtility throw ArgumentException is logged and ends
                // processing.
                _data = JsonUtility.FromJson<VelrovoNotiData>(data);
            }
            catch (System.ArgumentException exception)
            {
                Debug.LogException(exception);
                return;
            }

            if (_data == null || _data.notilistcnt == 0)
            {
                return;
            }

            VelrovoPromotionInfo[] _serverData = _data.notilist;
            // The cache file must hold a List<VelrovoPromotionInfo>, or the cast throws. A null
            // result, such as when no list is saved yet, starts an empty list.
            List<VelrovoPromotionInfo> _clientData = (List<VelrovoPromotionInfo>)BF_Save.LoadBinaryLocalData(_dataPath);

            //교차 프로모션이 없는 경우 리스트 초기화
            if (_clientData == null)
            {
                _clientData = new List<VelrovoPromotionInfo>();
            }

            //서버에서 내려온 주소와 동일한 주소가 로컬 리스트에 있는지 확인
            VelrovoPromotionInfo[] _searchData = _clientData.Where(x => _serverData.Select(y => y.url).Contains(x.url)).ToArray();

            //일치하는 데이터 있으면 로컬 이미지 호출
            if (_searchData.Length > 0)
            {
                // Uses the first match in cache order. Example: cache [A(url1)] with server
                // [B(url2), A(url1)] loads A.png locally with no download. The id is checked first
                // because it becomes part of a file path.
                if (!IsPlainFileName(_searchData[0].id))
                {
                    return;
                }

                _selectId = _searchData[0].id;
                StartCoroutine(LoadImage(false, BF_Util.GetPathForPersistent(_searchData[0].id + ".png")));
            }
            else
            {
                // No cached match: the first server entry is used. Example: cache [A(url1)] with
                // server [B(url2)] adds B, downloads url2 + ".png", and saves it as B.png, giving
                // [A, B].
                if (!IsPlainFileName(_serverData[0].id))
                {
                    return;
                }

                _selectId = _serverData[0].id;
                // Added before the download so the list passed to LoadImage, and saved on success,
                // already includes it.
                _clientData.Add(_serverData[0]);
                StartCoroutine(LoadImage(true, _serverData[0].url + ".png", _serverData[0].id + ".png", _clientData));
            }
        }

        /// <summary>
        /// Accepts only a bare file name. It rejects empty names, invalid file-name characters,
        /// either slash, "." and "..", and anything Path.GetFileName would shorten. Example:
        /// "promo1" passes, while "a/b" and ".." fail.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0
                && name.IndexOfAny(new[] { '/', '\\' }) < 0
                && name != "." && name != ".."
                && System.IO.Path.GetFileName(name) == name;
        }

        #endregion
        #endregion
    }
}

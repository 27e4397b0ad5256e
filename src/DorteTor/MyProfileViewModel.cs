/*
 * Holds the player's profile state for the profile screens. Player level and experience are read
 * from the data manager and character table. Grade experience is derived from a cumulative total
 * against the grade level kept in a reactive property, so that level must be set before
 * SetGradeTotalExp runs. The chosen watch index is written to player prefs and the player view
 * model. Reading it back falls back to the first table entry when the saved watch is not yet
 * unlocked. Grade images load from Resources by index.
 */
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using System.Linq;
using UniRx;
using UnityEngine;
using ResponseContext = DorteTor.Service.NicknameChangeService.ResponseContext;

namespace DorteTor
{
    /// <summary>
    /// [PlayerServerData] -> [ProfileModel] -> [UserProfileData]
    /// </summary>
    /// 
    public sealed class MyProfileViewModel
    {
        /// <summary>
        /// Experience inside the current grade level, derived by SetGradeTotalExp.
        /// </summary>
        public int nowExp;

        public int totalExp;

        /// <summary>
        /// Experience needed for the current grade level, taken from the grade level table's Exp in
        /// SetGradeLevel.
        /// </summary>
        public int targetExp;

        public int selectWatchIndex;

        public bool isMaxExp;

        public int tier;

        private string playerImageUrl;


        /// <summary>
        /// [1] 플레이어 레벨
        /// </summary>
        private readonly IntReactiveProperty _level;


        /// <summary>
        /// [5] 플레이어 프로필 텍스처
        /// </summary>
        private Texture2D texturePlayerImage;


        public MyProfileViewModel()
        {
            _level   = new IntReactiveProperty(1);

            nowExp   = 0;
            totalExp = 0;
        }


        /// <summary>
        /// [1] 플레이어 레벨
        /// </summary>
        public IntReactiveProperty Level
        {
            get { return _level; }
        }
        public string GetPlayerNickName()
        {
            return BF_Singleton<BF_DataManager>.Instance.playerData.nickName;
        }
        public string GetPlayerLevel()
        {
            return string.Format("Lv.{0}", BF_Singleton<BF_DataManager>.Instance.playerData.PlayerLevel.Value);
        }
        public string GetPlayerExp()
        {
            var level = BF_Singleton<BF_DataManager>.Instance.playerData.PlayerLevel.Value;
            var config= TableData.Instance.GetCharacterInfo(level);

            // Shows current experience against the character table's Exp for the player's level,
            // for example "30/120".
            return string.Format("{0}/{1}", BF_Singleton<BF_DataManager>.Instance.playerData.GetNowPlayerExp(), config.Exp);
        }
        public float GetPlayerExpPercent()
        {
            float percent = 0;

            // Experience of zero or less returns 0 for an empty bar; otherwise 30 of 120 gives
            // 0.25.
            if(BF_Singleton<BF_DataManager>.Instance.playerData.GetNowPlayerExp()>0)
            {
                percent = (float)BF_Singleton<BF_DataManager>.Instance.playerData.GetNowPlayerExp() / TableData.Instance.GetCharacterInfo(BF_Singleton<BF_DataManager>.Instance.playerData.PlayerLevel.Value).Exp;
            }

            return percent;
        }


        /// <summary>
        /// [2] 플레이어 프로필 텍스처
        /// </summary>
        public void SetPlayerThumbnail(Texture2D _texture)
        {
            texturePlayerImage = _texture;
        }
        public Texture2D GetPlayerThumbnail()
        {
            return texturePlayerImage;
        }


        #region Grade

        public string GetUserGradeName()
        {
            // The name comes from the grade level table row for the current grade level, not from
            // the selected watch.
            var gradeLevel  = GetGradeLevel();
            var gradeInfo   = tb_UserGradeLevel.Manager.GetItemByGradeLevel(gradeLevel);

            return gradeInfo.GetUserGradeName();
        }

        public string GetUserGradeTitleName(int _index)
        {
            var modelInfo   = TableData.Instance.GetUserGradeModelMatch(_index);

            return modelInfo.GetUserGradeTitleName();
        }

        public string GetUserGradeExp()
        {
            if(IsMaxExp())
            {
                return BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_MAX", eTextCategory.OnlyEn);
            }

            return string.Format("{0}/{1}", GetGradeExp(), GetGradeTargetExp());
        }

        public float GetUserGradeExpPercent()
        {
            return (float)GetGradeExp() / (float)GetGradeTargetExp();
        }

        public Texture GetUserGradeThumbnail()
        {
            // Uses the effective selection, which falls back to the first entry when the saved
            // watch is locked.
            return GetGradeThumbnail(GetSelectWatchIndex());
        }

        public Texture GetUserGradeThumbnail(int _index)
        {
            return GetGradeThumbnail(_index);
        }

        
        public void SetUserGradeSelectWatchIndex(int _index)
        {
            SetSelectWatchIndex(_index);
        }

        public int GetUserGradeSelectWatchIndex()
        {
            return GetSelectWatchIndex();
        }

        
        /// <summary>
        /// [4] 유저 등급별 Lock or Unlock
        /// </summary>
        public bool IsUserGradeLock(int _index)
        {
            var config  = tb_UserGradeModelMatch.Manager.GetItemByIndex(_index);
            // A grade is locked when the grade level is below the row's UsergradeLv. For example,
            // level 3 against UsergradeLv 5 is locked, and 5 against 5 is not.
            if (GetGradeLevel() < config.UsergradeLv)
                return true;

            return false;
        }
                
        public bool IsUserGradeSelect(int _index)
        {
            // Compares against the effective selection, so a saved but locked watch reads as
            // unselected and the first entry reads as selected.
            if (GetSelectWatchIndex()==_index)
                return true;

            return false;
        }


        /// <summary>
        /// [6] 유저 등급 최대 개수
        /// </summary>
        public int GetUserGardeMaxCount()
        {
            return TableData.Instance.GetUserGradeModelMatchCount();
        }



        /// <summary>
        /// [닉네임 변경] 서버 요청
        /// </summary>
        public WaitForResponse<NicknameChangeService, ResponseContext> RequestChangeNickname(string nickname)
        {
            var service = NicknameChangeService.Spawn();
            service.Context.nickname = nickname;
            return service.Request(true);
        }


        #endregion


        #region Exp

        public void SetGradeLevel(int level)
        {
            // Setting Value notifies Level subscribers when the level changes, and the target exp
            // is then refreshed for the new level.
            _level.Value = level;
            SetGradeTargetExp(level);
        }
        public int GetGradeLevel()
        {
            return _level.Value;
        }


        private void SetGradeExp(int _exp)
        {
            nowExp  = _exp;
        }
        public int GetGradeExp()
        {
            return nowExp;
        }


        // => [int exp] 누적
        public void SetGradeTotalExp(int _totalExp)
        {
            totalExp    = _totalExp;

            // 레벨업을 하면 exp를 초기화 하는 구조로 보임. 그래서 totalExp에서 _level에 맞는 토탈 exp 를 빼준 값을 단계별 exp 으로 보여줌.
            int levelExp= tb_UserGradeLevel.Manager.GetItemByGradeLevel(_level.Value).TotalExp;
            // Example: a total of 1500 at a level whose TotalExp is 1200 gives nowExp 300. This
            // uses _level as it stands now, so the grade level has to be set first.
            SetGradeExp(totalExp - levelExp);
        }
        public int GetGradeTotalExp()
        {
            return totalExp;
        }


        // => [int targetExp] 달성 필요 exp
        private void SetGradeTargetExp(int _level)
        {
            var gradeInfo = tb_UserGradeLevel.Manager.GetItemByGradeLevel(_level);

            targetExp = gradeInfo.Exp;
        }
        public int GetGradeTargetExp()
        {
            return targetExp;
        }


        public bool IsMaxExp()
        {
            return isMaxExp;
        }


        public void SetSelectWatchIndex(int _watchIndex)
        {
            selectWatchIndex    = _watchIndex;

            // The selection is stored in three places: this field, the player view model, and
            // player prefs. GetSelectWatchIndex reads only the player prefs.
            GameIoc.PlayerViewModel.SetWatchIndex(_watchIndex);
            BF_PlayerPrefs.SetInt(BF_Define.KEY_PLAYER_SELECT_WATCH_INDEX, _watchIndex);
        }
        public int GetSelectWatchIndex()
        {
            // The first table entry's Index is the default, used when nothing is saved.
            int level = tb_UserGradeModelMatch.Objects.First().Index;

            int index = BF_PlayerPrefs.GetInt(BF_Define.KEY_PLAYER_SELECT_WATCH_INDEX, level);
            if(index != level)
            {
                // 레벨 체크
                int lv  = TableData.Instance.GetUserGradeModelMatch(index).UsergradeLv;
                // A saved watch whose UsergradeLv is above the grade level falls back to the
                // default. For example, a saved watch needing level 7 at level 4 returns the first
                // entry's index.
                if(_level.Value< lv)
                {
                    index   = level;
                }
            }

            return index;
        }


        public int GetUserGradeTitleIndex()
        {
            int defTitleIndex   = 0;
            int nowLevel        = GetGradeLevel();

            // Walks every row in dictionary value order and keeps the Index of the last row whose
            // UsergradeLv is at most the grade level. It returns 0 if no row qualifies.
            var gradelist       = TableData.Instance.GetUserGradeModelMatchRaw().Values.ToList();
            for(int i=0; i<gradelist.Count; i++)
            {
                if(gradelist[i].UsergradeLv<= nowLevel)
                {
                    defTitleIndex   = gradelist[i].Index;
                }
            }

            return defTitleIndex;
        }


        #endregion


        #region Resource

        public static Texture GetGradeThumbnail(int _index)
        {
            var _path   = string.Format("Icon/myProfile/UserGrade_{0}", _index); 

            // Resources.Load returns null when no texture exists at that path.
            return Resources.Load<Texture2D>(_path);
        }


        public static Texture GetGradeTextThumbnail(int _index)
        {
            var _path   = string.Format("Icon/myProfile/grade_contents_{0}", _index);

            return Resources.Load<Texture2D>(_path);
        }

        #endregion
    }
}

/*
 * Drives the floating info panel that follows the hooked fish: HP, current and maximum line
 * distance (or, in the UFF master cup, current and best damage), a mood icon, status icons and an
 * event effect, plus pooled damage popups. Init must run first, since it caches the owning
 * FF_InGame_Ui and the canvas camera that the position methods read. UpdateInfo refreshes
 * distance, which ends in CheckMaxLineDistance and can set Fish_escape, and then moves the panel
 * and the location icon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

namespace DorteTor
{
    public class FF_InGame_FishInfo : MonoBehaviour
    {
        #region Fields - Serialized

        [SerializeField]
        private CanvasGroup canvasGroupHpInfo;
        [SerializeField]
        private CanvasGroup canvasGroupDistanceInfo;
        [SerializeField]
        private CanvasGroup canvasGroupMasterCupDamageInfo;

        [SerializeField]
        private Transform fishInfoObjTransform;

        public GameObject fishInfoPositionObj;

        /// <summary>
        /// 거리 단계별 컬러(주의)
        /// </summary>
        [SerializeField]
        private float cautionDistanceRate;
        [SerializeField]
        private Color cautionDistanceColor;

        /// <summary>
        /// 거리 단계별 컬러(경고)
        /// </summary>
        [SerializeField]
        private float warningDistanceRate;
        [SerializeField]
        private Color warningDistanceColor;

        /// <summary>
        /// 경고 단계 정보 크기
        /// </summary>
        [SerializeField]
        private float warningFishInfoScale;

        /// <summary>
        /// 사망 단계 정보 크기
        /// </summary>
        [SerializeField]
        private float dieFishInfoScale;

        /// <summary>
        /// 남은 HP 단계
        /// </summary>
        [SerializeField]
        private Image hpBar;

        /// <summary>
        /// 물고기 상태 아이콘
        /// </summary>
        [SerializeField]
        private GameObject[] fishIcons;
        [SerializeField]
        private Text nowDistance;
        [SerializeField]
        private Text nowDistanceUnit;
        [SerializeField]
        private Text maxDistance;
        [SerializeField]
        private Text maxDistanceUnit;
        [SerializeField]
        private Text nowDamage;
        [SerializeField]
        private Text nowDamageUnit;
        [SerializeField]
        private Text maxDamage;
        [SerializeField]
        private Text maxDamageUnit;

        /// <summary>
        /// 문자열 단위
        /// </summary>
        private string strUnit;

        /// <summary>
        /// 낚시줄 최대 거리
        /// </summary>
        private float maxDistanceValue;

        /// <summary>
        /// Info가 위치할 물고기의 포지션
        /// </summary>
        private Vector3 infoPosition;

        /// <summary>
        /// 물고기 상태 데미지
        /// </summary>
        public Transform fishStatusDamageParent;

        /// <summary>
        /// 물고기 회복 데미지
        /// </summary>
        public Transform fishRecoveryParent;

        /// <summary>
        /// 물고기 상태 정보 
        /// </summary>
        public Text txtFishStatusInfo;

        public GameObject fishIconObj;
        [SerializeField]
        private GameObject fishEventIconEffectObj;

        public GameObject fishEventParent;
        public AtlasImage iconFishEvent;
        public Image fishEventTimeBar;

        public Image[] fishStatusIcon;
        #endregion

        #region Fields
        private Vector3 moveWarterPosition;
        public LineRenderer fishPositionLineRender;
        public Transform iconfishPosition;

        private FF_InGame_Ui inGame;
        /// <summary>
        /// Local Y captured on the first Init; SetNowPosition pins the panel to it, so the panel
        /// follows the fish only horizontally.
        /// </summary>
        private float InitLocalPositionY;

        /// <summary>
        /// Camera of the parent Canvas, used to turn the main camera's viewport coordinates into
        /// positions on this canvas.
        /// </summary>
        private Camera _targetCamera;

        #endregion

        #region Methods - MonoBehaviour
        private void Awake()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// 물고기 정보 초기화
        /// </summary>
        /// <param name="_inGame">인게임 매니저</param>
        public void Init(FF_InGame_Ui _inGame)
        {
            // The camera is fetched on every call, but inGame and the base Y are kept from the
            // first call only. The panel always ends hidden, with its event effect off.
            _targetCamera = GetComponentInParent<Canvas>().worldCamera;

            if (inGame == null)
            {
                inGame = _inGame;
                InitLocalPositionY = this.gameObject.transform.localPosition.y;
            }
            SetActiveFishEventIconEffectObj(false);
            SetActive(false);
        }

        /// <summary>
        /// Resets scale to one and shows only the groups for the mode: UFF master cup shows damage,
        /// every other mode shows HP and distance and reloads the maximum distance only when
        /// turning on.
        /// </summary>
        public void SetActive(bool _active)
        {
            this.gameObject.SetActive(_active);
            InitFishInfoObjScale();

            canvasGroupHpInfo.alpha = 0;
            canvasGroupDistanceInfo.alpha = 0;
            canvasGroupMasterCupDamageInfo.alpha = 0;
            if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.MasterCup 
                && BF_DataManager.Instance.masterCupType == BF_Enum.eMasterCupType.UFF)
            {
                canvasGroupMasterCupDamageInfo.alpha = 1;
            }
            else
            {
                canvasGroupHpInfo.alpha = 1;
                canvasGroupDistanceInfo.alpha = 1;

                if (_active)
                    SetMaxDistanceInfo();
            }
        }

        /// <summary>
        /// Runs only when masterCupType is UFF; the cast truncates, so 12.9 shows as 12, and
        /// masterCupInfo's best is raised whenever this damage exceeds maxScore.
        /// </summary>
        public void SetUffDamage(float _damage)
        {
            if (BF_DataManager.Instance.masterCupType == BF_Enum.eMasterCupType.UFF)
            {
                nowDamage.text = ((int)_damage).ToString();

                //실 사용하는 점수와 연동됨으로 비교 후 세팅 
                if (inGame.masterCupInfo.maxScore < _damage)
                    inGame.masterCupInfo.SetMaxUffDamage(_damage);
            }
        }

        public void SetMaxUffDamage(float _maxDamage)
        {
            maxDamage.text = ((int)_maxDamage).ToString();
        }

        /// <summary>
        /// Maps fishMoveWaterEffect's world position through the main camera's viewport onto the
        /// canvas camera, flattens z in world and then local space, and points line vertex 1 at the
        /// icon plus a fixed 30.1 by 11.7 offset.
        /// </summary>
        private void SetFishPositionIcon()
        {
            moveWarterPosition = _targetCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(inGame.fishMoveWaterEffect.position));
            moveWarterPosition.z = 0;
            iconfishPosition.position = moveWarterPosition;

            iconfishPosition.localPosition = new Vector3(iconfishPosition.localPosition.x, iconfishPosition.localPosition.y, 0);

            var temp = iconfishPosition.localPosition;

            temp.x += 30.1f;
            temp.y += 11.7f;
            fishPositionLineRender.SetPosition(1, temp);
        }

        /// <summary>
        /// Shows or hides the single icon at index _fishStatusType, which must lie inside
        /// fishStatusIcon.
        /// </summary>
        public void SetStatusInfo(int _fishStatusType, bool _isActive, float _statusTime = 0)
        {
            fishStatusIcon[_fishStatusType].gameObject.SetActive(_isActive);
        }

        /// <summary>
        /// 인게임 정보를 세팅
        /// </summary>
        public void SetMaxDistanceInfo()
        {
            // maxDistanceValue keeps the raw length; only the copy is converted. With ft the copy
            // times 100 goes through ConvertUnit to yd and is cast to int, so F1 always ends in
            // .0; for any other unit type strUnit keeps its previous text.
            maxDistanceValue = inGame.GetTotalPlayerAbility(BF_Enum.eAbilityType.LineLength);
            var setMaxDistnaceVlue = maxDistanceValue;

            if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.m)
                strUnit = BF_Enum.eUnitType.m.ToString();

            else if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.ft)
            {
                setMaxDistnaceVlue = (int)BF_Util.ConvertUnit(setMaxDistnaceVlue * 100, BF_Enum.eUnitType.yd);
                strUnit = BF_Enum.eUnitType.yd.ToString();
            }

            maxDistance.text = string.Format("{0:F1}", setMaxDistnaceVlue);
            maxDistanceUnit.text = strUnit;
        }

        /// <summary>
        /// A dead fish always gets die; None and RunAway_pinMove give normal, Fever_start gives
        /// confusion unless the fish is dead, and any other event leaves the icons unchanged.
        /// </summary>
        public void SetFishStatus()
        {
            if (inGame.fish && inGame.fish.IsDie())
            {
                SetFishIcon(eFishIcon.die);
                return;
            }

            switch (inGame.GetFightingEvent())
            {
                case eFightingEvent.None:
                    SetFishIcon(eFishIcon.normal);
                    break;
                case eFightingEvent.Fever_start:
                    if (inGame.fish.IsDie()) SetFishIcon(eFishIcon.die);
                    else SetFishIcon(eFishIcon.confusion);
                    break;
                case eFightingEvent.RunAway_pinMove:
                    SetFishIcon(eFishIcon.normal);
                    break;
            }
        }

        /// <summary>
        /// 물고기 심리상태 변경
        /// </summary>
        public void SetFishIcon(eFishIcon _icon)
        {
            // Die overrides any request while a fish is present and dead; the loop then activates
            // only the entry whose index equals the enum value, so fishIcons must follow
            // eFishIcon's order.
            if (inGame.fish && inGame.fish.IsDie())
                _icon = eFishIcon.die;

            for (int i = 0; i < fishIcons.Length; i++)
            {
                if (i == (int)_icon) fishIcons[i].SetActive(true);
                else fishIcons[i].SetActive(false);
            }
        }

        /// <summary>
        /// Does nothing while inactive; the distance step runs first and may set Fish_escape before
        /// the panel and icon move.
        /// </summary>
        public void UpdateInfo()
        {
            if (this.gameObject.activeSelf)
            {
                SetNowDistance();
                SetNowPosition();
                SetFishPositionIcon();
            }
        }

        /// <summary>
        /// 물고기의 체력 정보 세팅
        /// </summary>
        public void SetHp()
        {
            // Example: nowHp 20 and maxHp 100 give 0.2, at or under 0.25, so the bar turns yellow;
            // anything above 0.25 is white.
            hpBar.fillAmount = inGame.fish.nowHp / inGame.fish.maxHp;

            if (hpBar.fillAmount <= 0.25f) hpBar.color = Color.yellow;
            else hpBar.color = Color.white;
        }
        
        /// <summary>
        /// 정보창의 거리 정보를 세팅한다
        /// </summary>
        private void SetNowDistance()
        {
            // The m/ft branches mirror SetMaxDistanceInfo, so the current and maximum labels use
            // the same unit.
            float setFishDistanceValue = inGame.fish.nowDistance;

            if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.m)
                strUnit = BF_Enum.eUnitType.m.ToString();
            else if (BF_DataManager.Instance.distanceUnitType == BF_Enum.eUnitType.ft)
            {
                // After conversion the value is in display units; the thresholds below compare
                // the raw distance with the raw max.
                setFishDistanceValue = (int)BF_Util.ConvertUnit(setFishDistanceValue * 100, BF_Enum.eUnitType.yd);
                strUnit = BF_Enum.eUnitType.yd.ToString();
            }

            nowDistance.text = string.Format("{0:F1}", setFishDistanceValue);
            nowDistanceUnit.text = strUnit;

            // Rates are percentages of the raw maximum. Example: max 200, warning 90 and caution
            // 70 give 180 and 140; a distance of 185 sets the warning scale and color, 150 only
            // the caution color, 100 white.
            var isFishEscapeWarningRelease = (maxDistanceValue * (warningDistanceRate / 100)) <= inGame.fish.nowDistance;
            var isFishEscapeCaution = (maxDistanceValue * (cautionDistanceRate / 100)) <= inGame.fish.nowDistance;

            if (isFishEscapeWarningRelease)
            {
                SetFishInfoObjScale(warningFishInfoScale);
                nowDistance.color = warningDistanceColor;
            }
            else
            {
                if (isFishEscapeCaution)
                    nowDistance.color = cautionDistanceColor;
                else
                    nowDistance.color = Color.white;

                // A dead fish keeps the scale SetFishInfoObjChangeScale gave it instead of
                // returning to 1.
                if (inGame.fish.IsDie() == false)
                {
                    SetFishInfoObjScale(1f);
                }
            }

            CheckMaxLineDistance();
        }

        private void SetEscapePartnerNotice()
        {
            inGame.SetFishEscapePartnerNotice(false);
        }

        public void SetNowDistanceFontSize(int _size = 34)
        {
            if (nowDistance.fontSize == _size) return;
            nowDistance.fontSize = _size;
        }

        /// <summary>
        /// 낚시줄 끝까지 왔는지 확인한다.
        /// </summary>
        public void CheckMaxLineDistance()
        {
            // The UFF master cup skips the line limit entirely; SetActive also skips loading
            // maxDistanceValue in that mode.
            if (BF_DataManager.Instance.inGameType == BF_Enum.eInGameType.MasterCup
                && BF_DataManager.Instance.masterCupType == BF_Enum.eMasterCupType.UFF)
                return;

            // Reaching or passing the raw maximum sets Fish_escape; until SetMaxDistanceInfo runs
            // maxDistanceValue is 0, so any non-negative distance meets this test. Modes other
            // than Single also send the partner notice.
            if (maxDistanceValue <= inGame.fish.nowDistance)
            {
                inGame.SetStatus(eInGameStatus.Fish_escape);
                if (BF_DataManager.Instance.inGameType != BF_Enum.eInGameType.Single)
                {
                    SetEscapePartnerNotice();
                }
            }
        }

        /// <summary>
        /// 정보창의 현재 물고기 위치로 세팅한다.
        /// </summary>
        private void SetNowPosition()
        {
            // Same viewport mapping as the location icon, shifted by 0.5 and 0.7 world units.
            infoPosition = _targetCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(inGame.fishMoveWaterEffect.position));
            infoPosition.x += .5f;
            infoPosition.y += .7f;
            infoPosition.z = 0;

            // The factor is deltaTime times 10, so at 60 frames per second the panel closes about
            // a sixth of the gap; the next line restores the first-Init local Y and zeroes local
            // z.
            this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, infoPosition, Time.deltaTime * 10);
            this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, InitLocalPositionY);
        }

        /// <summary>
        /// During Fever_start a pooled water splash appears at the fish and the damage plus extra
        /// feeds the fever bar; in every case a pooled damage popup is spawned and given the max HP
        /// for its cap.
        /// </summary>
        public void SetDamageEffect(float _fishMaxHp, int _damage, int _addDamage, bool _isCri)
        {
            if (inGame.GetFightingEvent() == eFightingEvent.Fever_start)
            {
                var effectWaterTransform = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Water_EffectFever", true);
                var effectWater = effectWaterTransform.GetComponent<FF_InGame_EffectDamageWater>();
                effectWater.Init(inGame.fish.transform.position, _isCri);

                var effectObjTransform = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_Damage", true);
                var effectObj = effectObjTransform.GetComponent<FF_InGame_EffectDamage>();
                effectObj.Init(inGame, _fishMaxHp, _damage, _addDamage, _isCri);
                inGame.feverActiveBar.AddDamage(_damage + _addDamage);
            }
            else
            {
                var effectObjTransform = BF_PoolManager.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_Damage", true);
                var effectObj = effectObjTransform.GetComponent<FF_InGame_EffectDamage>();
                effectObj.Init(inGame, _fishMaxHp, _damage, _addDamage, _isCri);
            }
        }


        /// <summary>
        /// Invoke finds the hide method by its string name 1.5 seconds later, so renaming
        /// SetHideFishEventIconEffectObj would leave the effect showing.
        /// </summary>
        public void SetFishEventIconExpand()
        {
            SetActiveFishEventIconEffectObj(true);
            Invoke("SetHideFishEventIconEffectObj", 1.5f);
        }

        private void SetHideFishEventIconEffectObj()
        {
            SetActiveFishEventIconEffectObj(false);
        }

        private void SetActiveFishEventIconEffectObj(bool _isActive)
        {
            fishEventIconEffectObj.SetActive(_isActive);
        }

        public void SetFishEventIconReduction()
        {
            OnCompleteFishEventIconDeduction();
        }

        private void OnCompleteFishEventIconDeduction()
        {
            // Angry events add one stack, capped at the fish's AngryCount: with AngryCount 3, a
            // count of 2 becomes 3 and 3 stays 3. The event is then cleared in every case.
            if (BF_DataManager.Instance.fishEventData.IsFishEventType(eFishEventType.Angry))
            {
                if (BF_DataManager.Instance.fishEventData.angryStackCount < inGame.fish.tbFish.AngryCount)
                    BF_DataManager.Instance.fishEventData.angryStackCount++;
            }
            BF_DataManager.Instance.fishEventData.InitFishEvent();
        }

        public void CancelInvokeFishEventIconDeduction()
        {
            // The zero-duration tween resets fishEventParent to scale 1; the string cancel stops
            // any pending Invoke of that name on this component.
            fishEventParent.transform.DOScale(1, 0);
            CancelInvoke("OnCompleteFishEventIconDeduction");
        }

        public void SetFishInfoObjChangeScale(bool _isDie = false)
        {
            // Starting from scale 1 means the 0.1-second OutCubic tween always grows from the same
            // size to the die or warning scale.
            InitFishInfoObjScale();

            if (_isDie)
                fishInfoObjTransform.DOScale(dieFishInfoScale, 0.1f).SetEase(Ease.OutCubic);
            else
                fishInfoObjTransform.DOScale(warningFishInfoScale, 0.1f).SetEase(Ease.OutCubic);
        }

        public void InitFishInfoObjScale()
        {
            fishInfoObjTransform.localScale = Vector3.one;
        }

        private void SetFishInfoObjScale(float _scale)
        {
            fishInfoObjTransform.localScale = new Vector3(_scale, _scale, 1);
        }
        #endregion
    }
}

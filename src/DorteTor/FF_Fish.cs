/*
 * Drives one fish through a fishing fight. It places the fish under a parent transform, plays
 * bite, catch, escape, predation and event jumps as DOTween sequences, steers its left and right
 * swimming each frame, and turns the player's reel and tension input into line distance and HP
 * damage. Init must run first to store the FF_InGame_Ui and the animation helper. SetStatus is
 * then called for each phase, such as Bite_action or Predation, Fighting, Fish_catch, Landing or
 * Fish_escape, and SetFightingEvent is called for fever and run-away phases; this class calls
 * inGame.SetStatus itself when the fish is caught, escapes or is taken by a predator. Tween
 * callbacks chain the jump stages, ChangeDirect re-schedules itself with Invoke to alternate
 * sides, and while swimming fishParent's z is derived from nowDistance while nowHp decides death,
 * camera mode and damage.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;
using HedgehogTeam.EasyTouch;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;
using static BaseFrame.BF_Enum;

namespace DorteTor
{
    public class FF_Fish : MonoBehaviour
    {
        /// <summary>
        /// The values are Left -1, Far 0, Right 1, Jump 2 and MAX 3, with None set apart at -10.
        /// SetAngle turns None, Far, Left and Right into a parent yaw of 180, 0, -90 and 90
        /// degrees. Jump is not an angle: it makes ChangeDirect start the arc chosen by jumpType.
        /// </summary>
        public enum eFishMoveDirect
        {
            None = -10,
            Left = -1,
            Far,
            Right,
            Jump,
            MAX
        }

        /// <summary>
        /// Starts as None until SetStatus picks a jump. Update reads it to choose between the jump
        /// branch and the swimming branch, and ChangeDirect pre-sets it to the next side after each
        /// timed turn.
        /// </summary>
        private eFishMoveDirect moveDirect = eFishMoveDirect.None;

        /// <summary>
        /// Last horizontal side the fish turned to. None leaves it unchanged and Far clears it.
        /// CompleteJumpDown resumes swimming toward that side, and a predator's BitePredatorFish
        /// reads it from the prey to choose the bitten pose.
        /// </summary>
        [HideInInspector]
        public bool isBeforeMoveLeft;

        /// <summary>
        /// Which arc the current jump uses. CompleteJumpDown resets it to None, and Update starts a
        /// new event jump only while it is None, so one jump finishes before the next begins.
        /// </summary>
        [HideInInspector]
        public eJumpType jumpType;

        private FF_InGame_Ui    inGame;

        private float targetAngle;

        [HideInInspector]
        public DorteTor.Data.tb_FishEx tbFish;
        /// <summary>
        /// World units per second along the parent's forward axis while swimming; a Normal jump
        /// drifts at half this rate.
        /// </summary>
        private float moveSpeed;

        /// <summary>
        /// Current and full HP. IsDie treats nowHp at or below zero as dead, and the UpdateDistance
        /// bands compare nowHp with fractions of maxHp.
        /// </summary>
        [HideInInspector]
        public float nowHp;

        [HideInInspector]
        public float maxHp;

        private float hpTime;

        /// <summary>
        /// Master switch for Update. It is set true when a fight starts and false on Fish_escape,
        /// after which only tweens move the fish.
        /// </summary>
        private bool enableMove;

        /// <summary>
        /// Selects the tween path inside Jump and the follow-up in CompleteJumpDown; None means no
        /// jump is running.
        /// </summary>
        public enum eJumpType
        {
            None = 0
            ,Bite
            ,Catch
            ,Escape
            ,Predation_prey
            ,Predation_predator
            ,Normal
        }

        /// <summary>
        /// Both speeds default to 2, so a fever change keeps the same pace unless these public
        /// values are set elsewhere.
        /// </summary>
        [HideInInspector]
        public float NORMAL_MOVE_SPEED = 2f;
        [HideInInspector]
        public float STUN_MOVE_SPEED = 2f;
        /// <summary>
        /// Crawl speed after death; for a whale SetMoveSpeed halves it again to 0.25.
        /// </summary>
        private float DIE_MOVE_SPEED = .5f;

        /// <summary>
        /// Depth the fighting fish swims at. Update writes it as the parent's y on every swimming
        /// frame, whatever fishPos.y holds.
        /// </summary>
        private float INIT_FISH_POS_Y = -1f;
        private int INIT_LIMIT_X = 2;

        /// <summary>
        /// Child found by the name Fish_mouth. The rod line is aimed at it while fighting, and the
        /// landing line end follows it.
        /// </summary>
        private GameObject   fishMouthObj;

        [HideInInspector]
        public bool isLanding = false;
        /// <summary>
        /// Suffix for the pooled Water_Jumping_ and Water_Splash_ effect names. SetFishScale picks
        /// it from the fish length in fighting mode only.
        /// </summary>
        private int waterParticleIndex = 0;
        private Transform   waterFishJumpUpEffect;
        private Transform   waterFishJumpDownEffect;

        private FF_FishAni  fishAni;

        /// <summary>
        /// Set by Init. At the Fighting status it selects CompleteBitePredatorJumpTop instead of
        /// CompleteBiteJumpTop.
        /// </summary>
        [HideInInspector]
        public bool isPredator = false;
        /// <summary>
        /// True from RunAway_start until RunAway_end. While it is set, ChangeDirect does not
        /// schedule another turn and UpdateDistance leaves the distance unchanged.
        /// </summary>
        private bool isRunAway = false;

        private bool            isForceDirect = false;
        private eFishMoveDirect forceMoveDirect;

        /// <summary>
        /// Starting spot under the water, chosen when the fight begins. Bite jumps hover near it
        /// and dive back to it.
        /// </summary>
        private Vector3     initFishPos;

        private Vector3     jumpBeforePos;

        /// <summary>
        /// Working position integrated on each swimming frame. Its x comes from steering and camera
        /// pull, UpdateDistance rewrites its z from nowDistance, and its y is ignored when it is
        /// copied to fishParent.
        /// </summary>
        private Vector3 fishPos;
        private eFightingEvent  fightingEvent;
        private eInGameStatus   status;

        /// <summary>
        /// Transform that carries all fighting motion. The fish itself sits at local zero under it,
        /// so tweens and Update move this parent, and ChangeDirect sets its yaw.
        /// </summary>
        [HideInInspector]
        public Transform fishParent;
        private BoxCollider fishCollider;

        private QuickTap    fishTap;
        private QuickSwipe  fishSwipe;

        /// <summary>
        /// Line distance to the fish. UpdateDistance grows and shrinks it and maps it to fishPos.z;
        /// reaching POINT_ZERO ends the fight as a catch.
        /// </summary>
        [HideInInspector]
        public float nowDistance;

        /// <summary>
        /// Taken from the LineLength ability. The groggy reel mini game sizes its pull as fractions
        /// of it.
        /// </summary>
        [HideInInspector]
        public float maxDistance;

        /// <summary>
        /// Target heights for the bite jump and the predator jump. Each fight start resets both to
        /// 3.
        /// </summary>
        [HideInInspector]
        public float biteJumpHeight;
        [HideInInspector]
        public float bitePredatorJumpHeight;

        private float   limitPosX;

        /// <summary>
        /// Set to INIT_FISH_POS_Y at each fight start. The predator case places its parent 2 units
        /// below it.
        /// </summary>
        private float fightingFishPosY;

        /// <summary>
        /// Set when Update forces a turn at a movement bound, and Update skips further bound checks
        /// while it is set. A ChangeDirect call that schedules the next turn clears it instead of
        /// pre-flipping moveDirect, so the forced side is kept for the following timed turn as
        /// well.
        /// </summary>
        private bool    isCheckLimitX;

        /// <summary>
        /// Time since the last bound check; Update checks the bounds at most every 0.3 seconds.
        /// </summary>
        private float limitFishMoveLRCheckTime;

        /// <summary>
        /// One-shot request to show the fish info panel. Update shows the panel on the next
        /// swimming frame and clears the flag.
        /// </summary>
        private bool isActiveFishInfo = false;

        /// <summary>
        /// Derived from reel speed at fight start. Example: a reel speed of 0.2 gives (100 - 20) /
        /// 100 = 0.8, and the predator case adds 0.3 for 1.1.
        /// </summary>
        private float attackTime;
        private float totalAttackSpeed;

        private float normalJumpActiveRandomTime = 0;

        /// <summary>
        /// Reset for each fight. The per-HP value is maxHp / (25 + FishLevel / 2); a fish with
        /// maxHp 1000 and level 10 gets 1000 / 30, about 33.3.
        /// </summary>
        private float totalEventScoreForHp = 0;
        private float addEventScorePerReduceHpValue = 0;
        private float addEventScoreDistanceValue = 0;

        /// <summary>
        /// Screen position of the fish parent, refreshed on each swimming frame and used to scroll
        /// the fighting camera target.
        /// </summary>
        [HideInInspector]
        public Vector3 fishScreenPos;

        /// <summary>
        /// Set from the table row at fight start. Whales halve their move speed, use their own jump
        /// rotations and sounds, and stay in landing_idle when they jump.
        /// </summary>
        private bool isWhale = false;
        /// <summary>
        /// One-shot flag. The next Catch jump moves the parent to a fixed x and z before rising,
        /// then clears the flag.
        /// </summary>
        [HideInInspector]
        public bool isCheatFishCatch = false;

        /// <summary>
        /// Length of the current fish event, read from fishEventData just before a Normal jump. The
        /// jump spends half of it rising and half falling.
        /// </summary>
        private float maxEventTime = 0f;

        /// <summary>
        /// Threshold on serverBitingFishSize. Smaller fish get the normal jump, splash and struggle
        /// sounds; this size and above get the large ones.
        /// </summary>
        private const int fishSizeForWaterSound = 17000;

        /// <summary>
        /// Set by a delayed Invoke after death, and it switches UpdateDistance into its reel mini
        /// game. Every SetStatus and SetResurrection cancels the pending Invoke and clears it.
        /// </summary>
        private bool isGroggyReelPress = false;

        /// <summary>
        /// Held so CoroutineCatchAni can kill the whale's catch rotation if it is still running
        /// when the wait ends.
        /// </summary>
        private Sequence sqWhileCatchJump;

        private void Awake()
        {

        }

        /// <summary>
        /// Must run before SetStatus, which uses inGame and fishAni. The predator flag is also
        /// written into the shared fishData.
        /// </summary>
        public void Init(FF_InGame_Ui _inGame, bool _isPredator = false)
        {
            inGame = _inGame;

            isPredator = _isPredator;

            fishAni = gameObject.AddOrGetComponent<FF_FishAni>();

            BF_Singleton<BF_DataManager>.Instance.fishData.isPredator = isPredator;
        }

        /// <summary>
        /// Example: a whale given NORMAL_MOVE_SPEED 2 swims at 1. isWhale must already be set for
        /// the current fish, so SetStatus assigns it before calling this.
        /// </summary>
        public void SetMoveSpeed(float _speed)
        {
            // 고래
            if(isWhale)
                _speed /= 2;

            moveSpeed = _speed;
        }

        /// <summary>
        /// Central phase switch. Each case prepares the position, stats and the jump or move that
        /// phase starts, and every call ends by cancelling any pending groggy reel mode.
        /// </summary>
        public void SetStatus(eInGameStatus _status)
        {
            status = _status;

            switch(_status)
            {
                case eInGameStatus.Bite_action:

                    // 부모
                    fishParent = inGame.fishParent;
                    // Parenting puts the fish at local zero under fishParent, so moving and
                    // rotating the parent moves the fish.
                    transform.SetParent(fishParent);

                    // 거리
                    nowDistance = inGame.rod.lure.castingDistance;

                    fishMouthObj = GetFishMouthObj();

                    tbFish = BF_Singleton<BF_DataManager>.Instance.fishData.GetTbFish();

                    // 물고기 체력 (HP)
                    float totalFishHp = tbFish.Ability[(int)eFishAbilityType.Hp];
                    // On the first attempt the fish starts with full HP; on a retry it keeps the
                    // HP saved when it escaped. Example: with maxHp 500 and an escape at 120, the
                    // retry starts at 120.
                    nowHp = inGame.retryCount == 0 ? totalFishHp : BF_Singleton<BF_DataManager>.Instance.fishData.remainFishHp;
                    maxHp = totalFishHp;

                    // A saved value of zero or less is replaced by maxHp times the
                    // RETRY_FISH_HP_VALUE global.
                    if(nowHp <= 0)
                        nowHp = maxHp * BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.RETRY_FISH_HP_VALUE);

                    isWhale = tbFish.IsWhale();

                    fishAni.SetFishAni(tbFish.FishType);

                    fightingFishPosY = INIT_FISH_POS_Y;

                    // Depth is the fixed fighting y, and z is the cast distance divided by
                    // CALCULATE_CASTING_FISH_POS_FOR_DISTANCE, so z scales in proportion to the
                    // cast.
                    initFishPos = new Vector3(0f, fightingFishPosY, nowDistance / BF_Define.CALCULATE_CASTING_FISH_POS_FOR_DISTANCE);
                    fishPos = initFishPos;

                    // The parent takes the start spot with zero yaw and the fish sits at the
                    // parent's origin, which clears any pose left from a previous fish.
                    fishParent.position = fishPos;
                    fishParent.localEulerAngles = Vector3.zero;
                    transform.localPosition     = Vector3.zero;
                    transform.localEulerAngles  = Vector3.zero;

                    // When connected, the scale comes from a fixed length of 8000 if a predator is
                    // reserved and from the server's biting size otherwise; offline it comes from
                    // the table's MinLength. True marks fighting mode, which also picks
                    // waterParticleIndex.
                    if(BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer())
                    {
                        if(BF_Singleton<BF_DataManager>.Instance.fishData.IsReservePredator == true)
                            SetFishScale(8000f, true);
                        else 
                            SetFishScale(BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishSize, true);
                    }
                    else
                    {
                        SetFishScale(tbFish.MinLength, true);
                    }

                    totalEventScoreForHp = 0;
                    addEventScorePerReduceHpValue = maxHp / (25f + (tbFish.FishLevel / 2f));

                    BF_Singleton<BF_DataManager>.Instance.fishEventData.InitFishEvent(tbFish);

                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.InitFishStatus();

                    biteJumpHeight = 3;

                    // 공격 속도
                    totalAttackSpeed = ((100f - (100f * BF_Singleton<BF_DataManager>.Instance.playerData.GetReelSpeed())) / 100f);

                    limitPosX = INIT_LIMIT_X;

                    enableMove = true;
                    isRunAway = false;

                    // Runs after isWhale is set above, so the whale halving uses this fish's flag
                    // rather than the previous fish's.
                    SetMoveSpeed(NORMAL_MOVE_SPEED);

                    isActiveFishInfo = false;

                    // Starts the bite jump. ChangeDirect sees Jump and hands control to Jump,
                    // whose tween chain later resumes swimming.
                    jumpType = eJumpType.Bite;
                    moveDirect = eFishMoveDirect.Jump;
                    ChangeDirect();

                    // 물고기 정보 
                    inGame.fishInfo.SetFishStatus();

                    break;

                case eInGameStatus.Biting:

                    // The line length sets the scale for the groggy mini game's pull.
                    maxDistance = inGame.GetTotalPlayerAbility(eAbilityType.LineLength);
                    break;

                // This instance is the predator. Its parent is placed at the prey's head bone, 2
                // units below the fighting depth and 0.1 farther out in z, so its later upward
                // jump meets the prey.
                case eInGameStatus.Predation:

                    // 부모
                    fishParent = inGame.predatorParent;
                    transform.SetParent(fishParent);

                    // 거리
                    nowDistance = inGame.fish.nowDistance;
                    maxDistance = inGame.GetTotalPlayerAbility(eAbilityType.LineLength);

                    DorteTor.Data.tb_FishEx predatorFishClone = BF_Singleton<BF_DataManager>.Instance.fishData.GetPredatorFish();
                    nowHp = predatorFishClone.Ability[(int)eFishAbilityType.Hp];
                    maxHp = nowHp;

                    isWhale = predatorFishClone.IsWhale();

                    fishAni.SetFishAni(predatorFishClone.FishType);

                    fightingFishPosY = INIT_FISH_POS_Y;

                    // Bone004 is looked up under the prey's parent; CheckPreyPosition tests the
                    // height of the same bone.
                    var fishHeadPos = BF_Util.FindObject(inGame.fishParent.gameObject, "Bone004").transform.position;

                    initFishPos = new Vector3(fishHeadPos.x, fightingFishPosY - 2f, fishHeadPos.z + 0.1f);
                    fishPos = initFishPos;

                    inGame.predatorParent.position = fishPos;
                    inGame.predatorParent.localEulerAngles = Vector3.zero;
                    transform.localPosition = Vector3.zero;
                    transform.localEulerAngles = Vector3.zero;

                    if(BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer())
                        SetFishScale(BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishSize, true);
                    else 
                        SetFishScale(predatorFishClone.MinLength, true);

                    // 획득 점수 초기화
                    totalEventScoreForHp = 0;
                    // Same score-rate formula as the bite case, but with the predator's level and
                    // HP.
                    addEventScorePerReduceHpValue = maxHp / (25f + (predatorFishClone.FishLevel / 2f));

                    BF_Singleton<BF_DataManager>.Instance.fishEventData.InitFishEvent( predatorFishClone );

                    BF_Singleton<BF_DataManager>.Instance.fishStatusData.InitFishStatus();

                    bitePredatorJumpHeight = 3f;

                    // 공격 속도
                    totalAttackSpeed = ((100f - (100f * BF_Singleton<BF_DataManager>.Instance.playerData.GetReelSpeed())) / 100f) + 0.3f;

                    limitPosX = INIT_LIMIT_X;

                    enableMove = true;
                    isRunAway = false;

                    SetMoveSpeed(NORMAL_MOVE_SPEED);

                    isActiveFishInfo = false;

                    jumpType = eJumpType.Predation_predator;
                    moveDirect = eFishMoveDirect.Jump;
                    ChangeDirect();

                    // 물고기 정보 
                    inGame.fishInfo.SetFishStatus();

                    break;

                // Ends the bite or predator hover. The dive back to initFishPos finishes in
                // CompleteJumpDown, which starts swimming.
                case eInGameStatus.Fighting:

                    SetNormalJumpActiveRandomTime();

                    if(isPredator)
                    {
                        CompleteBitePredatorJumpTop();
                    }
                    else
                        CompleteBiteJumpTop();

                    inGame.fishInfo.SetHp();
                    break;

                // Reached from Update when the parent's z hits POINT_ZERO. The Catch jump ends in
                // CompleteCatchJump, which moves on to Landing.
                case eInGameStatus.Fish_catch:

                    BF_Singleton<BF_Sound>.Instance.PlayEffect(eSound.Jingle_Landing);

                    jumpType = eJumpType.Catch;
                    moveDirect = eFishMoveDirect.Jump;
                    ChangeDirect();

                    inGame.fishInfo.SetActive(false);
                    isActiveFishInfo = false;
                    break;

                // Landing poses the fish at a fixed world spot and rotation and rescales it in
                // non-fighting mode, which leaves waterParticleIndex as it was.
                case eInGameStatus.Landing:

                    jumpType = eJumpType.None;

                    // The parent is reset to the world origin with zero rotation first, so the
                    // fish's world position and local rotation set below are taken against a
                    // neutral parent.
                    fishParent.position = Vector3.zero;
                    fishParent.localEulerAngles = Vector3.zero;

                    transform.position = new Vector3(0.634f, 2.914f, 2.626f);
                    transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 25f));

                    // 크기
                    if (BF_Singleton_MonoBehaviour<BF_App>.Instance.IsConnectServer())
                        SetFishScale (BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishSize, false);
                    else
                        SetFishScale (tbFish.MinLength, false);

                    var fishRenderObj = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
                    fishCollider = fishRenderObj.AddOrGetComponent<BoxCollider>();
                    fishTap = fishRenderObj.AddOrGetComponent<QuickTap>();
                    // Each listener set is replaced with a new event object before adding, so
                    // repeated Landing calls on the same components do not stack handlers.
                    fishTap.onTap = new QuickTap.OnTap();
                    fishTap.onTap.AddListener(PlayLandingStruggleFromTouch);

                    fishSwipe = fishRenderObj.AddOrGetComponent<QuickSwipe>();
                    fishSwipe.onSwipeAction = new QuickSwipe.OnSwipeAction();
                    fishSwipe.onSwipeAction.AddListener(PlayLandingFishSwipe);

                    // The landing opens with one struggle that does not come from a touch, so it
                    // plays Landing_Struggle.
                    PlayLandingStruggle();
                    break;

                case eInGameStatus.Fish_escape:

                    // HP is stored truncated to an int for a retry's Bite_action. Example: 120.7
                    // is kept as 120.
                    BF_Singleton<BF_DataManager>.Instance.fishData.remainFishHp = (int)nowHp;

                    // Stopping Update here leaves the Escape tween in control. CompleteJumpDown
                    // then sinks the fish and sets Fail.
                    enableMove = false;
                    jumpType = eJumpType.Escape;
                    moveDirect = eFishMoveDirect.Jump;
                    ChangeDirect();

                    inGame.fishInfo.SetActive(false);
                    isActiveFishInfo = false;
                    break;

                case eInGameStatus.Fail:

                    break;
            }

            // Any phase change drops the groggy reel mini game and its pending timer.
            CancelInvokeSetGroggyReelPress();
        }

        /// <summary>
        /// Reacts to fever and run-away phases. Phases with empty cases only store the value, which
        /// Update and UpdateDistance read.
        /// </summary>
        public void SetFightingEvent(eFightingEvent _event)
        {
            fightingEvent = _event;

            switch(_event)
            {
                case eFightingEvent.None:
                case eFightingEvent.Fever_end:
                    SetMoveSpeed(NORMAL_MOVE_SPEED);

                    inGame.fishInfo.SetFishStatus();
                    break;

                // Fever swaps to STUN_MOVE_SPEED, and UpdateDistance freezes the distance during
                // fever.
                case eFightingEvent.Fever_start:
                    SetMoveSpeed(STUN_MOVE_SPEED);

                    inGame.fishInfo.SetFishStatus();
                    break;

                // 물고기 도망 모드
                case eFightingEvent.RunAway_start:

                    // Speed 0 and the Far heading, yaw 0, hold the fish still. isRunAway stops
                    // ChangeDirect from scheduling another turn.
                    isRunAway = true;

                    inGame.fishInfo.SetActive(false);
                    isActiveFishInfo = false;

                    SetMoveSpeed(0f);
                    moveDirect = eFishMoveDirect.Far;
                    ChangeDirect();
                    break;

                case eFightingEvent.RunAway_pinMove:
                    break;

                case eFightingEvent.RunAway_pinStop:
                    inGame.fishInfo.SetActive(false);
                    break;

                case eFightingEvent.RunAway_brake_npcAni:
                    break;

                case eFightingEvent.RunAway_brake_arrow:
                    break;

                case eFightingEvent.RunAway_brake:
                    break;

                // Clearing isRunAway before ChangeDirect lets the turn timer restart. ChangeDirect
                // re-applies whatever side moveDirect currently holds.
                case eFightingEvent.RunAway_end:

                    isActiveFishInfo = true;

                    isRunAway = false;

                    ChangeDirect();

                    SetMoveSpeed(NORMAL_MOVE_SPEED);
                    break;
            }
        }

        /// <summary>
        /// Applies moveDirect as the parent's yaw. While the fish is alive and not running away, it
        /// schedules itself again and pre-sets the opposite side, so the fish swims in alternating
        /// Left and Right stretches. Example: a call facing Left schedules the next call and sets
        /// Right for it.
        /// </summary>
        private void ChangeDirect()
        {
            // Only one timed turn may be pending; a forced turn from Update or an event handler
            // replaces it.
            CancelInvoke("ChangeDirect");

            // Jump headings skip the timer. At the end of a Bite, Normal or predator jump,
            // CompleteJumpDown calls this method again.
            if(moveDirect == eFishMoveDirect.Jump)
            {
                Jump();
                return;
            }

            this.targetAngle = SetAngle(moveDirect);

            if(moveDirect != eFishMoveDirect.Jump)
            {
                fishParent.localEulerAngles = new Vector3(0f, targetAngle, 0f);

                // None is used on death and does not change the remembered side.
                if( moveDirect != eFishMoveDirect.None )
                {
                    if( moveDirect == eFishMoveDirect.Left )
                        isBeforeMoveLeft = true;
                    else
                        isBeforeMoveLeft = false;
                }
            }

            // A dead fish gets no new timer, so after SetFishDie it keeps the None heading.
            if(moveDirect != eFishMoveDirect.Jump && !isRunAway && !IsDie() )
            {
                // The integer overload excludes the upper bound, which gives 2, 3 or 4 seconds.
                var interval = Random.Range(2, 5);
                Invoke("ChangeDirect", interval);

                // After a forced turn the side is kept for the next timed call. Otherwise Far and
                // None flip to Right, like Left does.
                if(isCheckLimitX)
                {
                    isCheckLimitX = false;
                }
                else 
                {
                    if (moveDirect == eFishMoveDirect.Right)
                        moveDirect = eFishMoveDirect.Left;
                    else
                        moveDirect = eFishMoveDirect.Right;
                }
            }
        }

        /// <summary>
        /// Jump and MAX are not listed and give 0.
        /// </summary>
        private float SetAngle(eFishMoveDirect _direct)
        {
            float returnValue = 0f;

            switch(_direct)
            {
                case eFishMoveDirect.None:  returnValue = 180;      break;
                case eFishMoveDirect.Far:   returnValue = 0f;       break;
                case eFishMoveDirect.Left:  returnValue = -90f;     break;
                case eFishMoveDirect.Right: returnValue = 90f;      break;
            }

            return returnValue;
        }

        /// <summary>
        /// Both lookups search this fish's hierarchy by child name on every call.
        /// </summary>
        private GameObject GetFishRootObj()
        {
            return BF_Util.FindObject(gameObject, "Fish_root");
        }

        private GameObject GetFishMouthObj()
        {
            return BF_Util.FindObject(gameObject, "Fish_mouth");
        }

        public void SetFishMouthObj()
        {
            fishMouthObj = GetFishMouthObj();
        }

        /// <summary>
        /// Plays the sound and animation for the jump, spawns the surface effect, then starts the
        /// tween for jumpType. Each tween's completion callback continues the sequence with a
        /// hover, dive, catch or fail.
        /// </summary>
        private void Jump()
        {
            if(jumpType == eJumpType.Predation_predator)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Water_Jump_Large);
                PlayAni (eFishAni.landing_idle);
            }
            else
            {
                // The catch jump plays its own jingle from SetStatus, so water sounds are skipped
                // then.
                if(status != eInGameStatus.Fish_catch)
                {
                    if (BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishSize < fishSizeForWaterSound)
                        BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Water_Jump);
                    else
                        BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Water_Jump_Large);
                }

                if(isWhale)
                {
                    if(status != eInGameStatus.Fish_catch)
                        BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Fish_Whale);

                    PlayAni (eFishAni.landing_idle);
                }
                else
                    PlayAni(eFishAni.Struggle);
            }

            // The moving water trail is hidden while the fish is airborne. CompleteJumpDown turns
            // it back on unless the fish escaped.
            inGame.SetActiveMoveWaterEffect(false);

            SpawnWaterFishJumpUpEffect( transform.position );

            switch (jumpType)
            {
                case eJumpType.Bite:

                    // Bite rises to biteJumpHeight in 0.5 seconds. CompleteBiteJumpTopRotation
                    // then holds the fish above the water until the Fighting status calls
                    // CompleteBiteJumpTop.
                    if(isWhale)
                    {
                        transform.localEulerAngles = new Vector3(-30f, -90f, 0f);

                        Sequence sqBiteJump = DOTween.Sequence();

                        sqBiteJump.Append (fishParent.DOMove(new Vector3(fishParent.position.x, biteJumpHeight, fishParent.position.z), 0.5f));
                        sqBiteJump.Insert (0f, transform.DOLocalRotate(new Vector3(-30f, -90f, -60f), 0.5f));
                        sqBiteJump.OnComplete( CompleteBiteJumpTopRotation );
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(-45f, -90f, 0f);
                        fishParent.DOMove(new Vector3(fishParent.position.x, biteJumpHeight, fishParent.position.z), 0.5f).OnComplete( CompleteBiteJumpTopRotation );
                    }

                    break;

                // Catch rises in one second to a height picked between 5 and 5.5, with an easing
                // that slows near the top. CompleteCatchJump then slows time and waits before
                // Landing.
                case eJumpType.Catch:
                {
                    if(isCheatFishCatch)
                    {
                        isCheatFishCatch = false;

                        fishParent.position = new Vector3(0.670f, fishParent.position.y, 2.34f);
                    }

                    fishParent.localEulerAngles = Vector3.zero;

                    if(isWhale)
                    {
                        float height = BF_Util.RandomRange(5.0f, 5.5f);
                        transform.localEulerAngles = new Vector3(-30f, -90f, 60f);

                        Sequence sqCatchJump = DOTween.Sequence();

                        sqCatchJump.Append(fishParent.DOMove(new Vector3(fishParent.position.x, height, fishParent.position.z), 1f).SetEase(Ease.OutCirc));
                        sqCatchJump.Insert(0, transform.DOLocalRotate(new Vector3(-30f, -90f, 20f), 1f));
                        sqCatchJump.OnComplete(CompleteCatchJump);
                    }
                    else
                    {
                        transform.localEulerAngles = new Vector3(-45f, -90f, 0f);
                        float height = BF_Util.RandomRange(5.0f, 5.5f);
                        fishParent.DOMove(new Vector3(fishParent.position.x, height, fishParent.position.z), 1f).SetEase(Ease.OutCirc).OnComplete(CompleteCatchJump);
                    }
                }
                    break;

                // Escape jumps to y 2 and falls back below the surface, to -1.1 for a whale and
                // -0.5 otherwise, over one second. CompleteJumpDown then sinks the fish and
                // reports Fail.
                case eJumpType.Escape:

                    if(isWhale)
                    {
                        Sequence sqCatchJump = DOTween.Sequence();

                        sqCatchJump.Append(fishParent.DOMoveY(2f, 0.5f).SetEase(Ease.OutCirc));
                        sqCatchJump.Append(fishParent.DOMoveY(-1.1f, 0.5f).SetEase(Ease.InCirc));
                        sqCatchJump.Insert(0, transform.DOLocalRotate(new Vector3(-15f, 0f, -120f), 1f));
                        sqCatchJump.OnComplete(CompleteJumpDown);
                    }
                    else
                    {
                        fishParent.localEulerAngles = Vector3.zero;
                        transform.localEulerAngles = new Vector3(-45f, -90f, 0f);

                        jumpBeforePos = fishParent.position;

                        Sequence sqJumpUpDown = DOTween.Sequence();

                        sqJumpUpDown.Append(fishParent.DOMoveY(2f, 0.5f).SetEase(Ease.OutCirc));
                        sqJumpUpDown.Append(fishParent.DOMoveY(-0.5f, 0.5f).SetEase(Ease.InCirc));
                        sqJumpUpDown.Insert(0, transform.DOLocalRotate(new Vector3(45f, -90f, 0f), 1f));
                        sqJumpUpDown.OnComplete( CompleteJumpDown );
                    }

                    break;

                // The prey rises to y 1.5 and has no completion callback. Once the predator bites,
                // the prey is re-parented and carried by the predator's tweens.
                case eJumpType.Predation_prey:
                    jumpBeforePos = fishParent.position;

                    Sequence sqPreyJumpUp = DOTween.Sequence();
                    sqPreyJumpUp.Append(fishParent.DOMoveY(1.5f, 0.5f).SetEase(Ease.OutCirc));
                    break;

                // The predator waits 0.5 seconds, then rises to bitePredatorJumpHeight. The
                // zero-duration rotation snaps its pose at the start.
                case eJumpType.Predation_predator:
                    jumpBeforePos = inGame.predatorParent.position;

                    Sequence sqJumpUpDown2 = DOTween.Sequence ();
                    sqJumpUpDown2.SetDelay (0.5f);
                    sqJumpUpDown2.Append(inGame.predatorParent.DOMoveY(bitePredatorJumpHeight, 0.5f).SetEase(Ease.OutCirc));
                    // Runs on every tween step, so the bite triggers on the first frame the
                    // heights line up rather than at the top of the jump.
                    sqJumpUpDown2.OnUpdate (CheckPreyPosition);
                    sqJumpUpDown2.Insert (0, transform.DOLocalRotate (new Vector3 (-40f, -180f, 0f), 0f));
                    sqJumpUpDown2.OnComplete( OnCompletePredatorJumpBite );
                    break;

                // Event jump: up to y 2 and down to -2.5, each taking half of maxEventTime.
                // Example: maxEventTime 3 gives 1.5 seconds up and 1.5 down, while Update keeps
                // the fish drifting forward.
                case eJumpType.Normal:

                    BF_Camera.Instance.SetInstanceZoom(0.1f);
                    jumpBeforePos = fishParent.position;

                    if(isWhale)
                    {
                        Sequence sqJumpUpDown = DOTween.Sequence();

                        sqJumpUpDown.Append(fishParent.DOMoveY(2f, maxEventTime/2f).SetEase(Ease.OutCirc));
                        sqJumpUpDown.Append(fishParent.DOMoveY(-2.5f, maxEventTime/2f).SetEase(Ease.InCirc));
                        sqJumpUpDown.Insert(0, transform.DOLocalRotate(new Vector3(-15f, 0f, -120f), 1f));
                        sqJumpUpDown.OnComplete( CompleteJumpDown );
                    }
                    else
                    {
                        Sequence sqJumpUpDown = DOTween.Sequence();

                        sqJumpUpDown.Append(fishParent.DOMoveY(2f, maxEventTime/2f).SetEase(Ease.OutCirc));
                        sqJumpUpDown.Append(fishParent.DOMoveY(-2.5f, maxEventTime/2f).SetEase(Ease.InCirc));

                        sqJumpUpDown.Insert(0, transform.DOLocalRotate(new Vector3(15f, 0f, 0f), 1f));
                        sqJumpUpDown.OnComplete( CompleteJumpDown );
                    }

                    break;
            }
        }

        /// <summary>
        /// Bite hover: over 0.5 seconds the fish moves to y 2.9, 0.1 left of its start x, and waits
        /// there for the Fighting status.
        /// </summary>
        private void CompleteBiteJumpTopRotation()
        {
            if(!isWhale)
                transform.DOLocalRotate(new Vector3(-30f, -90f, 0f), 0.5f);

            fishParent.DOMove(new Vector3(initFishPos.x - 0.1f, 2.9f, initFishPos.z), 0.5f);
        }

        /// <summary>
        /// Dives from the hover back to initFishPos in 0.3 seconds. CompleteJumpDown then resumes
        /// swimming and shows the info panel.
        /// </summary>
        private void CompleteBiteJumpTop()
        {
            if(!isWhale)
                transform.DOLocalRotate(new Vector3(45f, -90f, 0f), 0.3f);

            fishParent.DOMove(initFishPos, 0.3f).OnComplete(CompleteJumpDown);
        }

        /// <summary>
        /// Called from the predator's jump tween; this instance is the predator and inGame.fish is
        /// the prey.
        /// </summary>
        private void CheckPreyPosition()
        {
            // The check is skipped while the prey's parent is named Fish_root. That is the object
            // BitePredatorFish re-parents inGame.fishTransform to.
            if(inGame.fish.transform.parent.name != "Fish_root")
            {
                float bitePosition = GetFishRootObj().transform.position.y;

                float headPosition = BF_Util.FindObject (inGame.fishParent.gameObject, "Bone004").transform.position.y;

                // The bite needs the prey's head bone above y 1.0 and not above the predator's
                // Fish_root. The prey's y is then matched to the predator before it is
                // re-parented.
                if(1.0f < headPosition && headPosition <= bitePosition)
                {
                    inGame.fish.transform.position = new Vector3(inGame.fish.transform.position.x, gameObject.transform.position.y, inGame.fish.transform.position.z);
                    BitePredatorFish();
                }
            }
        }

        private void BitePredatorFish()
        {
            BF_Vibration.BitePredator ();

            // 물린 물고기의 부모 변경.
            inGame.fishTransform.SetParent(GetFishRootObj().transform);

            // The bitten pose is mirrored by the prey's last side, which flips both yaw and roll.
            if(inGame.fish.isBeforeMoveLeft)
                inGame.fishTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 100f));
            else
                inGame.fishTransform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, -100f));

            //물고기 연출
            inGame.fish.PlayAni(eFishAni.f_bitten);

            PlayAni(eFishAni.f_bitten);

            BF_Camera.Instance.SetCameraControllerAnchor(11, inGame.predatorParent);
        }

        /// <summary>
        /// After the predator reaches its top, it rises slowly to y 2 over five seconds while the
        /// predation camera moves.
        /// </summary>
        public void OnCompletePredatorJumpBite()
        {
            inGame.SetPredationCameraMove();
            Sequence sqCatchJump = DOTween.Sequence();
            sqCatchJump.Append(inGame.predatorParent.DOMoveY(2f, 5).SetEase(Ease.OutCirc));
        }

        //=============================================================================
        // 포식어 물고기 점프 탑 후 아래로 
        //=============================================================================
        public void CompleteBitePredatorJumpTop()
        {
            // Predator counterpart of CompleteBiteJumpTop, with a 0.5-second dive and no rotation
            // tween.
            fishParent.DOMove( initFishPos, 0.5f ).OnComplete(CompleteJumpDown);
        }

        //=============================================================================
        // 점프 탑 후 아래로 
        //=============================================================================

        private void CompleteJumpDown()
        {
            // Shared landing for jumps that return to the water. It plays a splash by size, resets
            // the pose and swim animation, shakes the camera for large fish, then either fails on
            // escape or resumes swimming.
            if(BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishSize < fishSizeForWaterSound)
                BF_Singleton<BF_Sound>.Instance.PlayEffect(eSound.FX_Water_Splash);
            else
                BF_Singleton<BF_Sound>.Instance.PlayEffect(eSound.FX_Water_Splash_Large);

            transform.localEulerAngles = Vector3.zero;
            PlayAni(eFishAni.f_swim);

            // Only the landing of a bite or predator jump asks Update to show the info panel.
            switch(jumpType)
            {
                case eJumpType.Bite:
                {
                    isActiveFishInfo = true;

                    BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_CompleteBiting, 1);
                    break;
                }

                case eJumpType.Catch:
                    break;

                case eJumpType.Escape:
                    break;

                case eJumpType.Predation_prey:
                    break;

                case eJumpType.Predation_predator:
                    fishParent.localEulerAngles = Vector3.zero;
                    isActiveFishInfo = true;
                    break;

                case eJumpType.Normal:
                    break;
            }

            SpawnWaterFishJumpDownEffect( transform.position );

            // The shake depends on the fish's local scale: none below 2, a light one from 2 to
            // under 3, and a stronger one at 3 and above.
            float fishScale = GetFishScale();
            if(2 <= fishScale)
            {
                if(fishScale < 3)
                    BF_Camera.Instance.CameraControllerShake(0.1f, 0f, 0.5f, 0.1f);
                else
                    BF_Camera.Instance.CameraControllerShake(0.2f, 0f, 0.5f, 0.1f);
            }

            // The escaped fish is dropped to local y -5 under its parent before the in-game status
            // becomes Fail.
            if(jumpType == eJumpType.Escape)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -5f, transform.localPosition.z);
                inGame.SetStatus(eInGameStatus.Fail);
            }
            else
            {
                inGame.SetActiveMoveWaterEffect(true);

                // After a bite the side is random: an even roll from RandomRange(0, 100) turns
                // Left and an odd one Right. Other jumps resume toward the side used before.
                if(jumpType == eJumpType.Bite)
                    moveDirect = BF_Util.RandomRange(0, 100) % 2 == 0 ? eFishMoveDirect.Left : eFishMoveDirect.Right;
                else
                    moveDirect = isBeforeMoveLeft ? eFishMoveDirect.Left : eFishMoveDirect.Right;

                ChangeDirect();
            }

            // Clearing jumpType lets Update start the next event jump.
            jumpType = eJumpType.None;
        }

        //=============================================================================
        // 미니 게임 물고기 어획 트랜지션. 
        //=============================================================================

        private void CompleteCatchJump()
        {
            // Slows the whole game to a tenth of normal speed for the catch moment. The coroutine
            // then waits 2 seconds before Landing.
            Time.timeScale = 0.1f;

            float totalDuration = 2f;

            if(isWhale)
            {
                // Whale rotation over 2 seconds of scaled time. At timeScale 0.1 it can still be
                // running when the wait ends.
                sqWhileCatchJump = DOTween.Sequence ();
                sqWhileCatchJump.Insert (0, transform.DOLocalRotate (new Vector3 (0, -90, 0), 2f));
            }

            StartCoroutine( "CoroutineCatchAni", totalDuration );
        }

        //=============================================================================
        // 미니 게임 물고기 어획 트랜지션. 
        //=============================================================================

        private System.Collections.IEnumerator CoroutineCatchAni(float _duration)
        {
            yield return StartCoroutine( BF_Util.WaitForRealSeconds(_duration) );
            // Killing the leftover whale rotation keeps it from turning the fish away from the
            // fixed Landing pose.
            if (isWhale && sqWhileCatchJump.IsActive ())
                sqWhileCatchJump.Kill ();

            // Landing also resets the fish's pose and adds touch handling.
            inGame.SetStatus( eInGameStatus.Landing );
        }

        /// <summary>
        /// Caps one hit at a share of maxHp. Example: maxHp 1000 with a LIMIT_MAX_FISH_DAMAGE of
        /// 0.1 caps a 250 hit to 100.
        /// </summary>
        public void AddFishDamage(float _damage)
        {
            float limitMaxFishDamage = maxHp * BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.LIMIT_MAX_FISH_DAMAGE);

            if(limitMaxFishDamage < _damage)
                _damage = limitMaxFishDamage;

            AddFishHp(-_damage);
        }

        /// <summary>
        /// Applies an HP change, then updates the total-damage display, the camera mode and death.
        /// A positive value is a heal, as SetResurrection uses it.
        /// </summary>
        public void AddFishHp(float _addHp)
        {
            // A dead fish ignores further damage but still accepts heals.
            if(IsDie() && _addHp <= 0)
                return;

            // 튜토리얼 물고기 사망 방지.
            if( (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Tutorial && BF_Singleton_MonoBehaviour<TutorialManager>.Instance.nowChapterIndex != 3) 
                || (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup && BF_Singleton<BF_DataManager>.Instance.masterCupType == BF_Enum.eMasterCupType.UFF))
            {
                // Nothing
            }
            else
                nowHp += _addHp;

            // 마스터 기념 컵
            if(_addHp < 0)
            {
                // Subtracting a negative change adds the damage, so a hit of 100 adds 100. This
                // also runs in the tutorial and UFF modes above, where HP stays unchanged, so the
                // UFF total still grows.
                inGame.totalFishDamage -= _addHp;
                inGame.masterCupInfo.SetUffDamage(inGame.totalFishDamage);
            }

            // Switches to the groggy camera once HP falls to fishGroggyCameraFishRemainHpRate
            // percent of maxHp. Example: a rate of 20 with maxHp 500 switches at 100.
            if (nowHp <= (maxHp * inGame.fishGroggyCameraFishRemainHpRate / 100))
            {
                if (BF_Camera.Instance.GetCameraController().ActiveMotorIndex != 16)
                    inGame.SetFightingFishGroggyCamera();
            }
            else
            {
                if (BF_Camera.Instance.GetCameraController().ActiveMotorIndex != 15)
                    inGame.SetFightingCamera();
            }

            // In the tutorial and UFF modes nowHp never drops, so the fish cannot die from damage
            // there.
            if(nowHp <= 0)
                SetFishDie();

            inGame.fishInfo.SetHp();
        }

        /// <summary>
        /// Marks the fish dead and starts the post-death phase. After FISH_EVENT_CHECK_TIME seconds
        /// isGroggyReelPress turns on; meanwhile events stop, the fish crawls at DIE_MOVE_SPEED
        /// with the None heading, and the active skill button is disabled.
        /// </summary>
        public void SetFishDie()
        {
            // Set first so IsDie is already true when ChangeDirect runs, which keeps it from
            // scheduling another turn.
            nowHp = 0;

            Invoke("SetGroggyReelPress", BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.FISH_EVENT_CHECK_TIME));

            inGame.fishInfo.SetFishStatus();
            BF_Singleton<BF_DataManager>.Instance.fishEventData.InitFishEvent();

            SetMoveSpeed(DIE_MOVE_SPEED);
            moveDirect = eFishMoveDirect.None;
            ChangeDirect();

            // 액티브 스킬 버튼 비활성화
            inGame.partnerInfo.activeSkillInfo.SetInteractableActiveSkillButton(false);

            inGame.SetFishDieNoti(true);
        }

        private void SetGroggyReelPress()
        {
            isGroggyReelPress = true;
        }

        /// <summary>
        /// Used by every SetStatus and by SetResurrection. It clears the flag even when no Invoke
        /// was pending.
        /// </summary>
        private void CancelInvokeSetGroggyReelPress()
        {
            if( IsInvoking("SetGroggyReelPress") )
                CancelInvoke("SetGroggyReelPress");

            isGroggyReelPress = false;
        }

        /// <summary>
        /// The positive HP passes AddFishHp's dead-fish check, and speed and groggy state return to
        /// their fighting values.
        /// </summary>
        public void SetResurrection(float _fishHp)
        {
            AddFishHp(_fishHp);

            SetMoveSpeed(NORMAL_MOVE_SPEED);

            CancelInvokeSetGroggyReelPress();
        }

        public bool IsDie()
        {
            return nowHp <= 0 ? true : false;
        }

        /// <summary>
        /// Per-frame motion while fighting. Update does nothing while enableMove is false; during
        /// Landing it only moves the line end, and during escape, fail and predation it leaves the
        /// fish to the tweens.
        /// </summary>
        private void Update()
        {
            //인게임 물고기 Status 예외 처리
            if( enableMove )
            {
                // Landing only keeps the line's second point on the fish's mouth.
                if (status == eInGameStatus.Landing)
                {
                    inGame.SetLandingLinePosition (1, fishMouthObj.transform.position);
                }
                else
                {
                    // Fish_catch is not excluded here. It sets a Jump heading, so frames take the
                    // jump branch until Landing.
                    if( status != eInGameStatus.Fish_escape
                        && status != eInGameStatus.Fail 
                        && status != eInGameStatus.Predation )
                    {
                        //** 움직임 **
                        if(moveDirect == eFishMoveDirect.Jump)
                        {
                            switch(jumpType)
                            {
                                case eJumpType.Bite:
                                    break;

                                case eJumpType.Catch:
                                    break;

                                case eJumpType.Escape:
                                    break;

                                case eJumpType.Predation_prey:
                                    break;

                                case eJumpType.Predation_predator:
                                    break;

                                case eJumpType.Normal:
                                    // During an event jump the fish keeps drifting forward at half
                                    // speed in x and z while the tween controls y.
                                    Vector3 pos = fishParent.position + fishParent.TransformDirection(Vector3.forward) * (Time.deltaTime * moveSpeed / 2);
                                    fishParent.position = new Vector3(pos.x, fishParent.position.y, pos.z);
                                    fishPos = fishParent.position;
                                    break;
                            }
                        }
                        else
                        {
                            // Run-away start only eases x back toward 0 at moveSpeed. Z, distance,
                            // bounds and damage are not updated in this branch.
                            if (fightingEvent == eFightingEvent.RunAway_start)
                            {
                                //원점으로.
                                if (0 < fishPos.x)
                                {
                                    fishPos.x -= (Time.deltaTime * moveSpeed);
                                }
                                else if (fishPos.x < 0)
                                {
                                    fishPos.x += (Time.deltaTime * moveSpeed);
                                }
                            }
                            else
                            {
                                // The step follows the parent's yaw: Left (-90) moves toward -x,
                                // Right (90) toward +x, Far (0) toward +z and None (180) toward
                                // -z. Only x survives, because UpdateDistance rewrites z below.
                                fishPos = fishPos + fishParent.TransformDirection(Vector3.forward) * (Time.deltaTime * moveSpeed);

                                limitFishMoveLRCheckTime += Time.deltaTime;

                                // Bound checks pause while a forced turn is still marked and stop
                                // once the fish is dead.
                                if(limitFishMoveLRCheckTime >= 0.3f
                                    && isCheckLimitX == false
                                    && IsDie() == false)
                                {
                                    limitFishMoveLRCheckTime = 0;

                                    // A negative result turns the fish Right and a positive one
                                    // turns it Left; zero leaves the timed turns alone.
                                    int outOfBoundsCheck = inGame.fishMoveDatumPoint.CheckLimitPos(fishPos);

                                    if(outOfBoundsCheck < 0)
                                    {
                                        isCheckLimitX = true;
                                        moveDirect = eFishMoveDirect.Right;
                                        ChangeDirect();
                                    }
                                    else if(outOfBoundsCheck > 0)
                                    {
                                        isCheckLimitX = true;
                                        moveDirect = eFishMoveDirect.Left;
                                        ChangeDirect();
                                    }
                                }

                                // Pin move also eases x toward 0, on top of the normal steering.
                                if(fightingEvent == eFightingEvent.RunAway_pinMove)
                                {
                                    //원점으로.
                                    if(0 < fishPos.x)
                                    {
                                        fishPos.x -= (Time.deltaTime * moveSpeed);
                                    }
                                    else if(fishPos.x < 0)
                                    {
                                        fishPos.x += (Time.deltaTime * moveSpeed);
                                    }
                                }

                                // Damage runs before the distance update, so a kill on this frame
                                // already counts as dead in UpdateDistance.
                                CheckTensionDamage();

                                UpdateDistance();
                            }

                            // Y is pinned to the fighting depth, whatever fishPos.y holds.
                            fishParent.position = new Vector3(fishPos.x, fightingFishPosY, fishPos.z);

                            // Shows the info panel once when requested. Below, the fight is won
                            // when the parent's z reaches POINT_ZERO; Fish_catch switches to a
                            // Jump heading, so that test is not reached again.
                            if( isActiveFishInfo )
                            {
                                isActiveFishInfo = false;
                                inGame.fishInfo.SetActive(true);
                            }

                            //게임 승리
                            if(fishParent.position.z <= BF_Define.POINT_ZERO)
                                inGame.SetStatus(eInGameStatus.Fish_catch);

                            // The water trail follows the fish's x and z at a fixed y of -0.5.
                            Vector3 movePos = new Vector3(transform.position.x, -0.5f, transform.position.z);
                            inGame.SetMoveWaterEffectPos(movePos);

                            // 포식어 물어가기.
                            if( status == eInGameStatus.Fighting
                                && fightingEvent == eFightingEvent.None
                                && !IsDie()
                                && BF_Singleton<BF_DataManager>.Instance.fishData.IsReservePredator == true
                                && tbFish.Rarity <= 2
                                && BF_Singleton<BF_DataManager>.Instance.fishEventData.GetFishEventType() == eFishEventType.None // 이벤트 중 잡아먹지 않기.
                                )
                            {
                                // A predator may take the fish only in a plain fight with no fish
                                // event, while the fish lives, when a predator is reserved and the
                                // hooked fish's rarity is 2 or lower. The HP threshold comes from
                                // the predation table for this stage and radar type.
                                PredatorRadarData predatorRadar = BF_Singleton<BF_DataManager>.Instance.playerData.GetPredatorRadar(inGame.tbStage.Index);

                                DorteTor.Data.tb_PredationInfo predationInfo = DorteTor.Data.TableData.Instance.GetPredationInfo(inGame.tbStage.Index, (int)predatorRadar.radarType);

                                // HpCondition is a percentage. Example: 30 with maxHp 1000
                                // triggers at nowHp 300 or less.
                                float hpConditionRatio = predationInfo.HpCondition / 100f;

                                if(nowHp <= maxHp * hpConditionRatio)
                                {
                                    // The fish event is cleared and the panel hidden before the
                                    // Predation status is set and the prey takes its
                                    // Predation_prey jump.
                                    BF_Singleton<BF_DataManager>.Instance.fishEventData.InitFishEvent();

                                    jumpType = eJumpType.Predation_prey;

                                    inGame.fishInfo.SetActive(false);
                                    isActiveFishInfo = false;

                                    inGame.SetStatus(eInGameStatus.Predation);
                                    moveDirect = eFishMoveDirect.Jump;
                                    ChangeDirect();
                                }
                            }
                            else
                            {
                                // 점프 랜덤
                                if(jumpType == eJumpType.None)
                                {
                                    // During a Jumping or ResetCombo event the fish jumps once per
                                    // event, using up the flag in fishEventData. While the flag is
                                    // false, Update returns early and skips the line, info panel
                                    // and camera updates below for that frame.
                                    if(BF_Singleton<BF_DataManager>.Instance.fishEventData.IsFishEventType(eFishEventType.Jumping) 
                                        || BF_Singleton<BF_DataManager>.Instance.fishEventData.IsFishEventType(eFishEventType.ResetCombo))
                                    {
                                        if(BF_Singleton<BF_DataManager>.Instance.fishEventData.IsFishEventType(eFishEventType.Jumping))
                                        {
                                            if(!BF_Singleton<BF_DataManager>.Instance.fishEventData.isEnableJumpMotionForFishEventJumping)
                                                return;

                                            BF_Singleton<BF_DataManager>.Instance.fishEventData.isEnableJumpMotionForFishEventJumping = false;
                                        }
                                        else if(BF_Singleton<BF_DataManager>.Instance.fishEventData.IsFishEventType(eFishEventType.ResetCombo))
                                        {
                                            if(!BF_Singleton<BF_DataManager>.Instance.fishEventData.isEnableJumpMotionForFishEventResetCombo)
                                                return;

                                            BF_Singleton<BF_DataManager>.Instance.fishEventData.isEnableJumpMotionForFishEventResetCombo = false;
                                        }

                                        // Read before the jump so the Normal arc spans the event's
                                        // length.
                                        maxEventTime = BF_Singleton<BF_DataManager>.Instance.fishEventData.GetMaxEventTime();

                                        jumpType    = eJumpType.Normal;
                                        moveDirect  = eFishMoveDirect.Jump;
                                        ChangeDirect();
                                    }
                                }
                            }
                        }

                        // The line follows the mouth once Bite_action has found it.
                        if(fishMouthObj)
                        {
                            inGame.rod.SetLineTarget(fishMouthObj.transform);
                        }

                        inGame.fishInfo.UpdateInfo();
                        // Screen x is checked against a middle band from 30% to 60% of the width.
                        // Example: on a screen 1080 pixels wide the camera target scrolls when the
                        // fish is left of 324 or right of 648.
                        fishScreenPos = Camera.main.WorldToScreenPoint(fishParent.position);

                        // The local position is copied first so only x changes when the target
                        // scrolls.
                        inGame.cameraFightingTargetLocalPos = inGame.CameraFightingTarget.localPosition;

                        // 물고기가 화면 밖으로 넘어갔을 경우 카메라무빙
                        if(fishScreenPos.x < Screen.width * 3 / 10f)
                        {
                            SetCameraFightingTargetMoveSpeed();
                            inGame.cameraFightingTargetLocalPos.x -= (Time.deltaTime * inGame.cameraFightingTargetMoveSpeed);
                            inGame.CameraFightingTarget.localPosition = inGame.cameraFightingTargetLocalPos;
                        }
                        else if(Screen.width * 6f / 10f < fishScreenPos.x)
                        {
                            SetCameraFightingTargetMoveSpeed();
                            inGame.cameraFightingTargetLocalPos.x += (Time.deltaTime * inGame.cameraFightingTargetMoveSpeed);
                            inGame.CameraFightingTarget.localPosition = inGame.cameraFightingTargetLocalPos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The camera scroll speed is moveSpeed times a factor that rises as the fish comes closer:
        /// 1 beyond POINT_LAST_LIMIT, then 2, 4, 8 and 10, and 12 at POINT_ZERO or less. Example:
        /// moveSpeed 2 inside half the casting point gives 20.
        /// </summary>
        private void SetCameraFightingTargetMoveSpeed()
        {
            inGame.cameraFightingTargetMoveSpeed = moveSpeed;
            if (nowDistance <= BF_Define.POINT_ZERO)
            {
                inGame.cameraFightingTargetMoveSpeed *= 12;
            }
            else if (nowDistance <= BF_Define.POINT_CASTING / 2f)
            {
                inGame.cameraFightingTargetMoveSpeed *= 10;
            }
            else if (nowDistance <= BF_Define.POINT_CASTING)
            {
                inGame.cameraFightingTargetMoveSpeed *= 8;
            }
            else if (nowDistance <= BF_Define.POINT_FIRST_LIMIT)
            {
                inGame.cameraFightingTargetMoveSpeed *= 4;
            }
            else if (nowDistance <= BF_Define.POINT_LAST_LIMIT)
            {
                inGame.cameraFightingTargetMoveSpeed *= 2;
            }
        }

        private void PlayAni(eFishAni _eAni)
        {
            fishAni.PlayAni(_eAni);
        }

        /// <summary>
        /// A tap only counts while landing_idle is playing, so taps during a struggle do nothing.
        /// </summary>
        private void PlayLandingStruggleFromTouch(Gesture _gesture)
        {
            AnimatorStateInfo info = fishAni.GetAnimatorStateInfo ();
            if (info.IsName (eFishAni.landing_idle.ToString ()))
            {
                inGame.ActiveWaterSplashOnCamera ();
                PlayLandingStruggle (true);
                inGame.npc.SetNpcAniValueFromeFishTouch ();
            }
        }

        /// <summary>
        /// The sound is chosen by species first, whale then shark, then by server size. A tap plays
        /// Struggle and the automatic struggle plays Landing_Struggle.
        /// </summary>
        public void PlayLandingStruggle(bool _isPlayerTouch = false)
        {
            BF_Vibration.Struggle ();

            if (tbFish.IsWhale ())
                BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Fish_Whale_Struggle);
            else if (tbFish.IsShark ())
                BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Fish_Shark_Struggle);
            else 
            {
                if (BF_Singleton<BF_DataManager>.Instance.fishData.serverBitingFishSize < fishSizeForWaterSound)
                    BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Fish_Struggle);
                else
                    BF_Singleton<BF_Sound>.Instance.PlayEffect (eSound.FX_Fish_Struggle_Big);
            }

            if(_isPlayerTouch)
                PlayAni(eFishAni.Struggle);
            else
                PlayAni(eFishAni.Landing_Struggle);
        }

        private void PlayLandingFishSwipe(Gesture _gesture)
        {
            // Swipes spin the landed fish about its local y by a third of a degree per unit of
            // horizontal swipe, opposite to the swipe. Example: a swipe x of 90 turns it by -30
            // degrees.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y - (_gesture.swipeVector.x / 3), transform.localEulerAngles.z);
        }

        /// <summary>
        /// The pooled effect is detached from its parent and placed at y 0 under the fish, so it
        /// stays where the fish broke the surface.
        /// </summary>
        private void SpawnWaterFishJumpUpEffect(Vector3 _pos)
        {
            string waterJumpingName = "Water_Jumping_" + waterParticleIndex;
            waterFishJumpUpEffect = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, waterJumpingName, true);
            waterFishJumpUpEffect.parent = null;
            waterFishJumpUpEffect.position = new Vector3(_pos.x, 0, _pos.z);
        }

        private void SpawnWaterFishJumpDownEffect(Vector3 _pos)
        {
            string waterSplashName = "Water_Splash_" + waterParticleIndex;
            waterFishJumpDownEffect = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, waterSplashName, true);
            waterFishJumpDownEffect.parent = null;
            waterFishJumpDownEffect.position = new Vector3(_pos.x, 0, _pos.z);
        }

        /// <summary>
        /// Moves the line distance on each swimming frame from reel input, HP and abilities. It
        /// then clamps the distance for the special modes and maps it to fishPos.z.
        /// </summary>
        private void UpdateDistance()
        {
            float addDistance = 0f;

            float dragLengthValue   = inGame.GetTotalPlayerAbility(eAbilityType.DragLength);
            float elasticityValue   = inGame.GetTotalPlayerAbility(eAbilityType.Elasticity);

            float limitDragLength = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.DRAG_LENGTH);
            float limitTentionValue = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.TENSION_VALUE_FOR_FISH_DRAG);

            float tentionValue = inGame.tensionBar.addTensionUpValue;

            float moveSpeedValue    = BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.MoveSpeed);
            float dexValue          = BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.Dex);

            // Reeling steps are per-frame amounts and clear this flag; the fish's pulls stay
            // per-second rates and are scaled by deltaTime below.
            bool isNormalDistanceUpdate = true;

            // Distance is frozen during a run-away, all fever phases, a stun while the reel is
            // released, and a Hold event while the reel is held. The clamps and the z mapping
            // still run.
            if (isRunAway 
                || fightingEvent == eFightingEvent.Fever_notice
                || fightingEvent == eFightingEvent.Fever_start
                || fightingEvent == eFightingEvent.Fever_result
                || (BF_Singleton<BF_DataManager>.Instance.fishStatusData.IsPlayFishStatusType (eFishStatusType.Stun) && !inGame.isReelPress) 
                || (BF_Singleton<BF_DataManager>.Instance.fishEventData.IsFishEventType (eFishEventType.Hold) && inGame.isReelPress)
                )
            {
            }
            else
            {
                bool counterAttack = inGame.isReelPress;

                //미니 게임
                if(isGroggyReelPress)
                {
                    // Groggy mini game: holding the reel pulls in a share of maxDistance per
                    // second, and the share is larger the farther out the fish is. Releasing the
                    // reel leaves the fish still.
                    if(inGame.isReelPress)
                    {
                        // Example: maxDistance 100 and nowDistance 50 give 50, so the pull is 0.5
                        // × 100 = 50 units per second.
                        float isNearValue = (nowDistance / maxDistance) * 100;

                        if(isNearValue < 20)
                        {
                            addDistance = -maxDistance * 0.3f;
                        }
                        else if (isNearValue < 40) 
                        {
                            addDistance = -maxDistance * 0.4f;
                        }
                        else if (isNearValue < 60) 
                        {
                            addDistance = -maxDistance * 0.5f;
                        }
                        else if (isNearValue < 80) 
                        {
                            addDistance = -maxDistance * 0.6f;
                        }
                        else 
                        {
                            addDistance = -maxDistance * 0.7f;
                        }
                    }
                }
                else if(IsDie() && !inGame.isReelPress)
                {
                    // A dead fish that is not being reeled stays put, and the sign rules below are
                    // skipped.
                    addDistance = 0;
                }
                else
                {
                    //HP 90% 이상
                    if(maxHp * 0.9f <= nowHp)
                    {
                        // Every HP band below uses the same two formulas; only the lowest band
                        // differs, for a dead fish.
                        if(counterAttack)
                        {
                            // The reel pull scales the DRAG_LENGTH global by the DragLength
                            // ability, then by the current tension against
                            // TENSION_VALUE_FOR_FISH_DRAG. Example: DRAG_LENGTH 0.5, DragLength
                            // 0.2 and tension 5 of 10 give -0.6 / 10 × 5 = -0.3 per frame.
                            addDistance = -(limitDragLength * (1f + dragLengthValue));

                            addDistance = (addDistance / limitTentionValue ) * tentionValue;

                            isNormalDistanceUpdate = false;
                        }
                        else
                        {
                            // Fish pull per second, with d = Dex / 200: moveSpeed × (1 + d + d ×
                            // (1 − Elasticity × (1 − ElasticityDec))). Example: moveSpeed 3, Dex
                            // 20, Elasticity 0.5 and ElasticityDec 0.2 give 3 × (1 + 0.1 + 0.06) =
                            // 3.48.
                            addDistance = moveSpeedValue * (1f + dexValue / 2f / 100f
                                + (dexValue / 2f / 100f) * (1 - (elasticityValue * (1f - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.ElasticityDec))))
                                );
                        }
                    }
                    //HP 75% 이상
                    else if(maxHp * 0.75f <= nowHp)
                    {
                        if(counterAttack)
                        {
                            addDistance = -(limitDragLength * (1f + dragLengthValue));

                            addDistance = (addDistance / limitTentionValue ) * tentionValue;

                            isNormalDistanceUpdate = false;
                        }
                        else
                        {
                            addDistance = moveSpeedValue * (1f + dexValue / 2f / 100f
                                + (dexValue / 2f / 100f) * (1 - (elasticityValue * (1f - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.ElasticityDec))))
                                );
                        }
                    }
                    //HP 50% 이상
                    else if(maxHp * 0.5f <= nowHp)
                    {
                        if(counterAttack)
                        {
                            addDistance = -(limitDragLength * (1f + dragLengthValue));

                            addDistance = (addDistance / limitTentionValue ) * tentionValue;

                            isNormalDistanceUpdate = false;
                        }
                        else
                        {
                            addDistance = moveSpeedValue * (1f + dexValue / 2f / 100f
                                + (dexValue / 2f / 100f) * (1 - (elasticityValue * (1f - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.ElasticityDec))))
                                );
                        }
                    }
                    //HP 25% 이상
                    else if(maxHp * 0.25f <= nowHp)
                    {
                        if(counterAttack)
                        {
                            addDistance = -(limitDragLength * (1f + dragLengthValue));

                            addDistance = (addDistance / limitTentionValue ) * tentionValue;

                            isNormalDistanceUpdate = false;
                        }
                        else
                        {
                            addDistance = moveSpeedValue * (1f + dexValue / 2f / 100f
                                + (dexValue / 2f / 100f) * (1 - (elasticityValue * (1f - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.ElasticityDec))))
                                );
                        }
                    }
                    //HP 10% 이상
                    else if(maxHp * 0.1f <= nowHp)
                    {
                        if(counterAttack)
                        {
                            addDistance = -(limitDragLength * (1f + dragLengthValue));

                            addDistance = (addDistance / limitTentionValue ) * tentionValue;

                            isNormalDistanceUpdate = false;
                        }
                        else
                        {
                            addDistance = moveSpeedValue * (1f + dexValue / 2f / 100f
                                + (dexValue / 2f / 100f) * (1 - (elasticityValue * (1f - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.ElasticityDec))))
                                );
                        }
                    }
                    else
                    {
                        if(counterAttack)
                        {
                            addDistance = -(limitDragLength * (1f + dragLengthValue));

                            addDistance = (addDistance / limitTentionValue ) * tentionValue;

                            isNormalDistanceUpdate = false;

                            // Reeling a dead fish outside the groggy mode pulls three times as
                            // hard.
                            if(IsDie())
                            {
                                addDistance *= 3;
                            }
                        }
                        else
                        {
                            addDistance = moveSpeedValue * (1f + dexValue / 2f / 100f
                                + (dexValue / 2f / 100f) * (1 - (elasticityValue * (1f - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.ElasticityDec))))
                                );
                        }
                    }

                    // 미스 방지
                    if(BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Tutorial && BF_Singleton_MonoBehaviour<TutorialManager>.Instance.nowChapterIndex != 3 
                        || (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup && BF_Singleton<BF_DataManager>.Instance.masterCupType == BF_Enum.eMasterCupType.UFF))
                    {
                        // In tutorial chapters other than 3 and in the UFF master cup, a released
                        // reel uses the UFF_1 to UFF_6 globals by 10-unit distance bands, from 50
                        // and above down to below 10.
                        if(!inGame.isReelPress)
                        {
                            if(50f <= nowDistance)
                            {
                                addDistance = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_1);
                            }
                            else if(40f <= nowDistance && nowDistance < 50f)
                            {
                                addDistance = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_2);
                            }
                            else if(30f <= nowDistance && nowDistance < 40f)
                            {
                                addDistance = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_3);
                            }
                            else if(20f <= nowDistance && nowDistance < 30f)
                            {
                                addDistance = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_4);
                            }
                            else if(10f <= nowDistance && nowDistance < 20f)
                            {
                                addDistance = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_5);
                            }
                            else if(nowDistance < 10f)
                            {
                                addDistance = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_6);
                            }
                        }
                    }

                    // Sign rules: reeling must shorten the line by at least 1 per frame, and
                    // releasing lengthens it by 1 per second if the formulas gave zero or less.
                    if(counterAttack)
                    {
                        if(0 <= addDistance)
                            addDistance = -1f;
                    }
                    else
                    {
                        if(addDistance <= 0)
                            addDistance = 1f;
                    }
                }
            }

            // Example: a per-second pull of 3.48 at deltaTime 0.02 adds about 0.07, while a reel
            // step of -0.3 is applied whole.
            float drawingDistance = isNormalDistanceUpdate ? addDistance * Time.deltaTime : addDistance;

            // No distance change while the game is paused at timeScale 0.
            if(UnityEngine.Time.timeScale != 0)
            {
                nowDistance += drawingDistance;
            }

            // The tutorial outside chapter 3 and UFF never let the fish swim past the cast
            // distance. UFF also keeps a living fish at or beyond UFF_MIN_DISTANCE.
            if(BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Tutorial && BF_Singleton_MonoBehaviour<TutorialManager>.Instance.nowChapterIndex != 3)
            {
                if(inGame.rod.lure.castingDistance < nowDistance)
                {
                    nowDistance = inGame.rod.lure.castingDistance;
                }
            }
            else if(BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup && BF_Singleton<BF_DataManager>.Instance.masterCupType == BF_Enum.eMasterCupType.UFF)
            {
                if(inGame.rod.lure.castingDistance < nowDistance)
                {
                    nowDistance = inGame.rod.lure.castingDistance;
                }
                else if (!IsDie() && nowDistance < BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_MIN_DISTANCE)) // 사망 상태 제외
                {
                    nowDistance = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.UFF_MIN_DISTANCE);
                }
            }

            // Close in while reeling, x eases toward the camera's x by 2 × deltaTime of the gap
            // each frame. Example: a gap of 1 at deltaTime 0.02 shrinks by 0.04.
            if( inGame.isReelPress && nowDistance <= BF_Define.POINT_CASTING )
            {
                if(Camera.main.transform.position.x < fishPos.x)
                {
                    fishPos.x = Mathf.Lerp(fishPos.x, Camera.main.transform.position.x, Time.deltaTime * 2);
                }
                else if(fishPos.x < Camera.main.transform.position.x)
                {
                    fishPos.x = Mathf.Lerp(fishPos.x, Camera.main.transform.position.x, Time.deltaTime * 2);
                }
            }

            // Distance maps to z with two slopes: d / 2.5 up to POINT_FIRST_LIMIT, then (d +
            // POINT_FIRST_LIMIT) / 5. Both give 2 × POINT_FIRST_LIMIT / 5 at the limit, so z is
            // continuous and rises half as fast beyond it.
            if(nowDistance <= BF_Define.POINT_ZERO)
            {
                nowDistance = 0;
                fishPos.z = 0f;
            }
            else if(nowDistance <= BF_Define.POINT_FIRST_LIMIT)
            {
                fishPos.z = nowDistance / 2.5f;
            }
            else
            {
                fishPos.z = (nowDistance + BF_Define.POINT_FIRST_LIMIT) / 5f; 
            }

            // Outside the tutorial, a pending groggy camera timer is cancelled when the hooked
            // fish comes within POINT_CAMERA_FIGHTING on z while motor 16 is active.
            if(0 < nowDistance && fishPos.z <= BF_Define.POINT_CAMERA_FIGHTING && BF_Singleton<BF_DataManager>.Instance.inGameType != BF_Enum.eInGameType.Tutorial  
                && BF_Camera.Instance.GetCameraController().ActiveMotorIndex == 16)
            {
                inGame.CancelInvokeFishGroggyCamera();
            }
        }

        /// <summary>
        /// Deals damage when the tension bar's fill rises past damage lines while reeling, and
        /// steps the line index back when the fill drops while the reel is released.
        /// nextTensionDamageArr is the next line to pass and checkedTensionDamageArr is the last
        /// line that dealt damage.
        /// </summary>
        private void CheckTensionDamage()
        {
            float tensionBarFillAmount = inGame.tensionBar.GetTensionBarFillAmount();

            if (inGame.isReelPress)
            {
                float tension_damage = 0;
                bool isCri = false;

                //데미지 체크
                if(inGame.nextTensionDamageArr == inGame.tensionDamageLinePosionRate.Length)
                {
                    //10pin, 데미지 라인 체크 끝
                }
                else
                {
                    // At most one line is passed per frame. Example with lines A and B: passing A
                    // then B damages twice. Dropping below B and re-passing it deals nothing,
                    // since checked still equals B. Dropping below A as well and climbing back
                    // damages on both again.
                    if (inGame.tensionDamageLinePosionRate [inGame.nextTensionDamageArr] <= tensionBarFillAmount) 
                    {
                        if (inGame.checkedTensionDamageArr == inGame.nextTensionDamageArr)
                        {
                            //다음 라인으로
                            inGame.nextTensionDamageArr++;
                        }
                        else 
                        {
                            // 라인 보정.
                            inGame.checkedTensionDamageArr = inGame.nextTensionDamageArr;

                            //다음 라인으로
                            inGame.nextTensionDamageArr++;

                            // 데미지를 입혀!!
                            tension_damage = GetNormalDamage ();

                            inGame.tensionBar.CheckedDamageLineEffect(inGame.checkedTensionDamageArr);
                            // A hit is critical when a roll between 0 and 1 is at or below CriRate
                            // minus the fish's CriRateDec. Example: 0.3 − 0.1 gives a 20% chance.
                            float criRate = BF_Util.RandomRange (0.0f, 1.0f);
                            float addCriRate = inGame.GetTotalPlayerAbility(eAbilityType.CriRate)
                                - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.CriRateDec);

                            // 크리티컬
                            if (criRate <= addCriRate) 
                            {
                                // Critical damage is multiplied by CRI_MULTIPLE plus CriDamage
                                // minus CriDamageDec, for example 1.5 + 0.5 − 0.2 = 1.8.
                                tension_damage *= (BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.CRI_MULTIPLE) + (inGame.GetTotalPlayerAbility(eAbilityType.CriDamage)
                                    - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.CriDamageDec)));

                                isCri = true;
                            }

                            // 공격이 피해지는지
                            if (IsApplyDamage() == false)
                            {
                                tension_damage = 0;
                            }

                            // Negative damage from high fish defence is raised to 1, while an
                            // evaded hit stays at 0 and shows a miss.
                            if(tension_damage < 0)
                                tension_damage = 1;

                            if(0 < tension_damage)
                            {
                                BF_Vibration.DamageTensionLine();
                                BF_Singleton<BF_Sound>.Instance.PlayEffect(eSound.FX_UI_Pin_On);
                                inGame.tensionBar.AddDamageLineStackCount();
                                float addDamageReel = inGame.GetTotalPlayerAbility(eAbilityType.AddDamage);

                                // The reel's flat AddDamage is added after crits. The display
                                // shows both parts as truncated ints, and AddFishDamage may still
                                // cap the sum.
                                float totalAddDamageAbility = tension_damage + addDamageReel;

                                inGame.fishInfo.SetDamageEffect(maxHp, (int)tension_damage, (int)addDamageReel, isCri);

                                AddFishDamage(totalAddDamageAbility);
                            }
                            else
                            {
                                Transform effect = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_Damage", true);
                                effect.GetComponent<FF_InGame_EffectDamage>().SetMiss(inGame);
                            }

                            if(BF_Singleton_MonoBehaviour<TutorialManager>.Instance.isTutorial)
                            {
                                // Index 4 is the fifth line that dealt damage.
                                if(inGame.checkedTensionDamageArr == 4)
                                    BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_Up_5thDamagePin, 1 );

                                BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_Up_DamagePin, 1 );
                            }
                        }
                    }
                }
            }
            else
            {
                //릴 업.
                if (0 < inGame.nextTensionDamageArr)
                {
                    // Releasing the reel: dropping below the last passed line steps back one line,
                    // so that line can be passed again.
                    float prevTensionDamageLineFillAmount = inGame.tensionDamageLinePosionRate [inGame.nextTensionDamageArr - 1];

                    if(tensionBarFillAmount < prevTensionDamageLineFillAmount)
                    {
                        inGame.nextTensionDamageArr--;

                        if(inGame.nextTensionDamageArr == 0)
                            BF_Singleton_MonoBehaviour<TutorialManager>.Instance.CheckTutorialCondition(eTutorialNextConditionType.InGame_Down_1stDamagePin, 1 );
                    }
                }
            }
        }

        /// <summary>
        /// Example: Atk 100, Dp 20, DpPer 0.1, DamageInc 0.2 and DamageDec 0.05 give 80 × 0.9 × 1.2
        /// × 0.95 = 82.08. DpPer comes from the base table row and the other fish values from
        /// totals; Dp above Atk gives a negative result.
        /// </summary>
        public float GetNormalDamage()
        {
            FishData fishData = BF_Singleton<BF_DataManager>.Instance.fishData;
            DorteTor.Data.tb_FishEx fishAbilityTB = BF_Singleton<BF_DataManager>.Instance.fishData.GetTbFish();

            float addDpAbility = fishData.GetTotalFishAbility(eFishAbilityType.Dp);
            float addDamageDec = fishData.GetTotalFishAbility(eFishAbilityType.DamageDec);

            return (inGame.GetTotalPlayerAbility(eAbilityType.Atk) - addDpAbility) * (1 - fishAbilityTB.Ability[(int)eFishAbilityType.DpPer]) * (1 + inGame.GetTotalPlayerAbility(eAbilityType.DamageInc)) * (1 - addDamageDec);
        }

        /// <summary>
        /// One fever hit: a fever crit roll, an evasion roll, then damage with AddDamage added.
        /// Unlike CheckTensionDamage, a non-positive result is shown as a miss, and a kill ends the
        /// fever.
        /// </summary>
        public void SetFeverDamage()
        {
            float fever_damage = 0;
            bool isCri = false;

            float criRate = BF_Util.RandomRange (0.0f, 1.0f);

            float preFeverDamage = GetFeverDamage ();

            float preFeverCriRateValue = inGame.GetTotalPlayerAbility (eAbilityType.FeverCriRate)
                - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility (eFishAbilityType.FeverCriRateDec);
            // Example crit: a base of 192 with FEVER_CRI_MULTIPLE 1.5, FeverCriDamage 0.4 and a
            // dec of 0.1 gives 192 × 1.5 × 1.3 = 374.4.
            if (criRate <= preFeverCriRateValue) 
            {
                fever_damage = preFeverDamage * BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.FEVER_CRI_MULTIPLE) 
                    * ( 1f + (inGame.GetTotalPlayerAbility (eAbilityType.FeverCriDamage)
                              - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility (eFishAbilityType.FeverCriDamageDec)));
                isCri = true;
            } 
            else 
            {
                fever_damage = preFeverDamage;
            }

            // 공격이 피해지는지
            if(!IsApplyDamage())
            {
                fever_damage = 0;
            }

            if(0 < fever_damage)
            {
                float addDamageReel = inGame.GetTotalPlayerAbility(eAbilityType.AddDamage);

                float totalAddDamageRel = fever_damage + addDamageReel;

                // The damage number is shown only if the fish was alive before this hit.
                if(!IsDie())
                    inGame.fishInfo.SetDamageEffect(maxHp, (int)fever_damage, (int)addDamageReel, isCri);

                AddFishDamage(totalAddDamageRel);
            }
            else
            {
                Transform effect = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Effect_Damage", true);
                effect.GetComponent<FF_InGame_EffectDamage>().SetMiss(inGame);
            }

            // Once the fish is dead, the fever bar is hidden and the fever ends.
            if(IsDie())
            {
                inGame.feverActiveBar.SetActive(false);
                inGame.SetFightingEvent(eFightingEvent.Fever_end);
            }
        }

        //=============================================================================
        // 피버 데미지 계산
        //=============================================================================

        public float GetFeverDamage()
        {
            float fever_damage = 0;

            // Example: normal damage 80, FEVER_NORMAL_DAMAGE_MULTIPLE 2, FeverDamage 0.3 and
            // FeverDamageDec 0.1 give 160 × 1.2 = 192.
            float preFeverDamage = GetNormalDamage() * BF_Singleton_MonoBehaviour<BF_App>.Instance.GetGlobal(eGlobal.FEVER_NORMAL_DAMAGE_MULTIPLE);

            float totalPreFeverDamage = inGame.GetTotalPlayerAbility(eAbilityType.FeverDamage);

            fever_damage = preFeverDamage * (1 + (totalPreFeverDamage - BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.FeverDamageDec)));

            return fever_damage;
        }

        //=============================================================================
        // 공격이 피해지는지
        //=============================================================================

        private bool IsApplyDamage()
        {
            bool returnValue = false;

            float evasionRate   = BF_Singleton<BF_DataManager>.Instance.fishData.GetTotalFishAbility(eFishAbilityType.EvasionRate);
            float accoracyRate  = inGame.GetTotalPlayerAbility(eAbilityType.AccuracyRate);

            // Hit chance in percent. Example: EvasionRate 0.3 and AccuracyRate 0.1 give 80, so a
            // roll below 80 hits; accuracy at or above evasion gives 100 or more.
            float hitRate       = 100 * (1 - (evasionRate - accoracyRate));

            float random        = BF_Util.RandomRange (0f, 100f);

            if(random < hitRate)
                returnValue = true;

            return returnValue;
        }

        public void SetNormalJumpActiveRandomTime()
        {
            normalJumpActiveRandomTime = BF_Util.RandomRange (2.0f, 3.5f);
        }

        /// <summary>
        /// Scale comes from the table for the length and mode. Only fighting mode also picks the
        /// water particle set, so Landing keeps the set chosen during the fight.
        /// </summary>
        private void SetFishScale(float _fishLength, bool _isFighting)
        {
            float totalFishScale = DorteTor.Data.TableData.Instance.GetFishScale(_fishLength,_isFighting);

            if (_isFighting)
            {
                waterParticleIndex = DorteTor.Data.TableData.Instance.GetFishWaterParticleIndex(_fishLength);
            }
            transform.localScale = new Vector3(totalFishScale, totalFishScale, totalFishScale);
        }

        public float GetFishScale()
        {
            // Reads x only, since SetFishScale sets all three axes to the same value.
            return transform.localScale.x; 
        }

        /// <summary>
        /// A run-away is allowed for rarity 3 and above, with more than 15% of HP left and the
        /// parent farther than z 10. Example: maxHp 1000 needs nowHp above 150.
        /// </summary>
        public bool CheckRunaway()
        {
            if (3 <= tbFish.Rarity
                && maxHp * 0.15f < nowHp)
            {
                if (10.0f < fishParent.position.z)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the landing tap and swipe components immediately rather than at the end of the
        /// frame.
        /// </summary>
        public void SetDestroyTouchComponents()
        {
            if(fishTap)
                DestroyImmediate (fishTap);

            if(fishSwipe)
                DestroyImmediate (fishSwipe);
        }

        public void OnBtnFishJump()
        {
        }

        public void OnBtnPredation()
        {
        }
    }
}

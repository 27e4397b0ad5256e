/*
 * Singleton front end to MasterAudio that addresses sound groups and buses by the name of a
 * BF_Enum.eSound member, passing ToString() as the group or bus name. It keeps three on/off flags
 * (all sound, BGM, effects) in BF_PlayerPrefs and mutes or unmutes the BGM and effect buses to
 * match them. nowBgm records the BGM last started through PlayBgm. PlayBgm uses it to skip
 * restarting the same track, and the stop and pause methods use it to find the current track. Init
 * must run once before the stored BGM and effect settings take effect.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

namespace BaseFrame
{
    public class BF_Sound : BF_Singleton<BF_Sound>
    {
        [HideInInspector]
        public bool bInit = false;

        /// <summary>
        /// Only SaveSoundOnOff and LoadSoundOnOff change this. Init does not load it.
        /// </summary>
        private bool bSound = true;
        private bool bBGM = true;
        private bool bEffect = true;

        /// <summary>
        /// None means no BGM is tracked. The stop methods, StopEverything and a stop of BusBgm all
        /// reset it to None.
        /// </summary>
        BF_Enum.eSound nowBgm = BF_Enum.eSound.None;

        public void Init()
        {
            // Loads the BGM and effect flags and applies their mutes. The overall sound flag is
            // not read here.
            if (bInit == true)
                return;

            LoadBGMOnOff();
            LoadEffectOnOff();
            bInit = true;
        }

        #region On,Off Save,Load
        public void SaveSoundOnOff(bool _bSound)
        {
            this.bSound = _bSound;

            // Stores the flag, then mutes or unmutes both buses directly, regardless of the
            // current bBGM and bEffect values.
            BF_PlayerPrefs.SetBool(BF_Define.KEY_SETTING_SOUND, this.bSound);

            //On Off 에 따라서 사운드를 꺼준다.
            if (bSound)
            {
                UnMuteBusAll();
            }
            else
            {
                MuteBusAll();
            }
        }
        public bool LoadSoundOnOff()
        {
            // Reads the stored value, with a default of true, and does not apply any mute.
            this.bSound = BF_PlayerPrefs.GetBool(BF_Define.KEY_SETTING_SOUND, true);

            return this.bSound;
        }

        public void SaveBGMOnOff(bool _bBGM)
        {
            this.bBGM = _bBGM;

            BF_PlayerPrefs.SetBool(BF_Define.KEY_SETTING_SOUND_BGM, this.bBGM);

            //On Off 에 따라서 사운드를 꺼준다.
            SetMuteBgm();
        }
        public bool LoadBGMOnOff()
        {
            // Reads the stored value, with a default of true. Unlike LoadSoundOnOff, it also
            // applies the matching mute to BusBgm.
            this.bBGM = BF_PlayerPrefs.GetBool(BF_Define.KEY_SETTING_SOUND_BGM, true);

            //On Off 에 따라서 사운드를 꺼준다.
            SetMuteBgm();

            return this.bBGM;
        }
        private void SetMuteBgm()
        {
            if (this.bBGM == true)
            {
                UnMuteBus(BF_Enum.eSound.BusBgm);
            }
            else
            {
                MuteBus(BF_Enum.eSound.BusBgm);
            }
        }

        public void SaveEffectOnOff(bool _bEffect)
        {
            this.bEffect = _bEffect;

            BF_PlayerPrefs.SetBool(BF_Define.KEY_SETTING_SOUND_EFFECT, this.bEffect);

            //On Off 에 따라서 사운드를 꺼준다.
            SetMuteEffect();
        }
        public bool LoadEffectOnOff()
        {
            this.bEffect = BF_PlayerPrefs.GetBool(BF_Define.KEY_SETTING_SOUND_EFFECT, true);

            //On Off 에 따라서 사운드를 꺼준다.
            SetMuteEffect();

            return this.bEffect;
        }
        private void SetMuteEffect()
        {
            if (this.bEffect == true)
            {
                UnMuteBus(BF_Enum.eSound.BusEffect);
            }
            else
            {
                MuteBus(BF_Enum.eSound.BusEffect);
            }
        }
        #endregion

        /// <summary>
        /// 마스터 사운드 볼륨 Max를 변경
        /// </summary>
        /// <param name="_volume"></param>
        public void MasterVolumeLevel(float _volume)
        {
            // Sets MasterAudio's master volume level to the given value.
            MasterAudio.MasterVolumeLevel = _volume;
        }

        public void PauseEverything()
        {
            MasterAudio.PauseEverything();
        }

        /// <summary>
        /// Bus 전체 일시정지
        /// </summary>
        public void PauseBus(BF_Enum.eSound _eType)
        {
            MasterAudio.PauseBus(_eType.ToString());
        }


        public void StopEverything()
        {
            // Clears the tracked BGM so that a later PlayBgm of the same type is not skipped.
            this.nowBgm = BF_Enum.eSound.None;
            MasterAudio.StopEverything();
        }


        //Bgm -------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------
        /// <summary>
        /// BGM Play
        /// </summary>
        public void PlayBgm(BF_Enum.eSound _eType)
        {
            // The check uses only the tracked value. If the track was stopped or paused in a way
            // that leaves nowBgm set, such as PauseNowBgm or a direct FadeOutAllOfSound, playing
            // the same type again does nothing. Starting a different type does not stop the
            // previous one here.
            if (_eType == this.nowBgm)
                return;

            this.nowBgm = _eType;
            PlaySoundAndForget(_eType);
        }
        public void PlayBgm(string _soundName)
        {
            // The name must match an enum member exactly, including case. Otherwise Enum.Parse
            // throws ArgumentException, and a null name throws ArgumentNullException.
            BF_Enum.eSound eSound = (BF_Enum.eSound)System.Enum.Parse(typeof(BF_Enum.eSound), _soundName);
            PlayBgm(eSound);
        }

        /// <summary>
        /// 배틀 끝나고 메인으로 돌아와서 노멀음악 재생 -> 이걸 재생하는 시점은 Fade 또는 SwitchBgm에 쓰이는 사운드로 확실히 종료되고 난뒤
        /// </summary>
        public void PlayNowBgm()
        {
            //현재 받아온 bgm이 없다면 실패
            if (this.nowBgm == BF_Enum.eSound.None)
            {
                return;
            }

            // Plays the tracked BGM again without the duplicate check that PlayBgm uses. It relies
            // on nowBgm still holding the track from before.
            PlaySoundAndForget(this.nowBgm);
        }

        /// <summary>
        /// 배틀 시작하고 바로 Stop -> Bgm이 중요하지 않으니까 중첩안되게 바로 끄는 개념
        /// </summary>
        public void JustStopNowBgm()
        {
            // The value is copied before nowBgm is cleared, so the stop still targets the old
            // track. StopAllOfSound ignores None.
            BF_Enum.eSound tNowBgm = this.nowBgm;
            this.nowBgm = BF_Enum.eSound.None;
            StopAllOfSound(tNowBgm);
        }

        public void StopNowBgm()
        {
            BF_Enum.eSound tNowBgm = this.nowBgm;
            this.nowBgm = BF_Enum.eSound.None;
            // Fades out over one second. Unlike StopAllOfSound, this path has no None check, so
            // when nothing is tracked the name "None" is passed to MasterAudio.
            FadeOutAllOfSound(tNowBgm, 1f);
        }

        public void StopBgm(BF_Enum.eSound _eType)
        {
            // Clears the tracked BGM even when _eType is a different group from nowBgm.
            this.nowBgm = BF_Enum.eSound.None;
            FadeOutAllOfSound(_eType, 1f);
        }

        /// <summary>
        /// Bgm 일시정지
        /// </summary>
        public void PauseNowBgm()
        {
            if (this.nowBgm == BF_Enum.eSound.None)
            {
                return;
            }

            // Pausing leaves nowBgm set, so a following PlayBgm of the same type returns early.
            MasterAudio.PauseSoundGroup(this.nowBgm.ToString());
        }

        //Effect -------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------

        /// <summary>
        /// Effect Play
        /// </summary>
        public void PlayEffect(BF_Enum.eSound _eType)
        {
            PlaySoundAndForget(_eType);
        }
        public void PlayEffect(string _soundName)
        {
            BF_Enum.eSound eSound = (BF_Enum.eSound)System.Enum.Parse(typeof(BF_Enum.eSound), _soundName);
            PlayEffect(eSound);
        }
        /// <summary>
        /// Effect Stop
        /// </summary>
        /// <param name="_eSound"></param>
        public void StopEffect(BF_Enum.eSound _eSound)
        {
            StopAllOfSound(_eSound);
        }

        public bool IsPlaying(BF_Enum.eSound _eSound)
        {
            // Looks only at the first audio source of the group. The group must exist and have at
            // least one source.
            return MasterAudio.GetGroupInfo(_eSound.ToString()).Sources[0].Source.isPlaying;
        }

        /// <summary>
        /// Effect Pause
        /// </summary>
        public void PauseEffect(BF_Enum.eSound _eType)
        {
            MasterAudio.PauseSoundGroup(_eType.ToString());
        }



        /// <summary>
        /// 사운드 재생 함수
        /// </summary>
        /// <param name="_eType"></param>
        /// <param name="_volumePercentage"> 볼륨 원상복귀는 0f -> 초기값 1f    .. 0~1  </param>
        /// <param name="_pitch"> 피치 원상복귀는 0f -> 초기값 1f    .. -3~3  </param>
        /// <param name="_delaySoundTime"> 딜레이 초단위로  </param>
        public void PlaySoundAndForget(BF_Enum.eSound _eType, float _volumePercentage = 1f, float? _pitch = null, float _delaySoundTime = 0, string _variationName = null)
        {
            // The enum name is used as the group name. A null _pitch passes no pitch override to
            // MasterAudio.
            MasterAudio.PlaySoundAndForget(_eType.ToString(), _volumePercentage, _pitch, _delaySoundTime, _variationName);
        }

        /// <summary>
        /// 사운드 그룹 볼륨조절
        /// </summary>
        public void SetGroupVolume(BF_Enum.eSound _eType, float _volume)
        {
            MasterAudio.SetGroupVolume(_eType.ToString(), _volume);
        }

        /// <summary>
        /// 사운드 그룹 볼륨 가져오기
        /// </summary>
        public float GetGroupVolume(BF_Enum.eSound _eType)
        {
            return MasterAudio.GetGroupVolume(_eType.ToString());
        }

        /// <summary>
        /// 그룹 Sound 끄고 키기
        /// </summary>
        /// <param name="_eType"></param>
        /// <param name="_bMute"></param>
        public void SetMuteGroup(BF_Enum.eSound _eType, bool _bMute)
        {
            // Mutes the group when _bMute is true and unmutes it when false.
            if (_bMute == true)
            {
                MasterAudio.MuteGroup(_eType.ToString());
            }
            else
            {
                MasterAudio.UnmuteGroup(_eType.ToString());
            }
        }


        //그룹내 Sound 다끄기
        private void StopAllOfSound(BF_Enum.eSound _eType)
        {
            // None is not a playable group, so stopping it is skipped.
            if (_eType == BF_Enum.eSound.None)
                return;

            MasterAudio.StopAllOfSound(_eType.ToString());
        }

        public void FadeOutAllOfSound(BF_Enum.eSound _eType, float _fadeTime)
        {
            MasterAudio.FadeOutAllOfSound(_eType.ToString(), _fadeTime);
        }

        public void FadeSoundGroupToVolume(BF_Enum.eSound _eType, float _targetVolume, float _fadeTime, Action OnCompleteCallBack = null)
        {
            MasterAudio.FadeSoundGroupToVolume(_eType.ToString(), _targetVolume, _fadeTime, OnCompleteCallBack);
        }

        /// <summary>
        /// 해당성격 Bus 에 있는 처음부터 끄기
        /// -> 예를들어 BusBgm 전부다 처음부터 끈다.
        /// </summary>
        public void StopBus(BF_Enum.eSound _eType)
        {
            // Stopping the BGM bus also clears the tracked BGM. Other buses leave nowBgm
            // unchanged.
            if (_eType == BF_Enum.eSound.BusBgm)
                this.nowBgm = BF_Enum.eSound.None;

            MasterAudio.StopBus(_eType.ToString());
        }
        public void MuteBus(BF_Enum.eSound _eType)
        {
            MasterAudio.MuteBus(_eType.ToString());
        }
        public void UnMuteBus(BF_Enum.eSound _eType)
        {
            MasterAudio.UnmuteBus(_eType.ToString());
        }

        public void MuteBusAll()
        {
            // Covers only the two buses this class manages, BusBgm and BusEffect.
            MuteBus(BF_Enum.eSound.BusBgm);
            MuteBus(BF_Enum.eSound.BusEffect);
        }

        public void UnMuteBusAll()
        {
            UnMuteBus(BF_Enum.eSound.BusBgm);
            UnMuteBus(BF_Enum.eSound.BusEffect);
        }

        public void PlayUiButtonSound()
        {
            // Plays the common button sound through the effect path, so it is silent while
            // BusEffect is muted.
            PlayEffect(BF_Enum.eSound.FX_BT_Common);
        }
    }
}

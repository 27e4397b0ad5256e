/*
 * Shows the master cup fight readouts: a countdown with damage values for the UFF type, or an
 * elapsed-time readout for time attack. Init caches the cup type, the player's stored score and
 * the table's time limit. Init must run before SetStartFighting and SetTime, because SetTime reads
 * those fields and the inGame reference. SetTime receives the elapsed fight time, and when a UFF
 * countdown reaches the limit it kills the fish. On resume from an app pause, the seconds spent
 * suspended are added to inGame.fightingTime, so the clock follows real time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using BaseFrame;
using DorteTor;
using DorteTor.Data;

namespace BaseFrame
{
	public class FF_InGame_MasterCupInfo : MonoBehaviour
	{
		[SerializeField]
		private GameObject uffObj;
		[SerializeField]
		private GameObject timeAttackObj;

		[SerializeField]
		private Text textUffTime;
		[SerializeField]
		private Text textUffDamage;
		[SerializeField]
		private Text textUffMaxDamage;
		[SerializeField]
		private Text textTimeAttackTime;

		private FF_InGame_Ui inGame;
		/// <summary>
		/// Wall-clock moment recorded on pause. It is reset to default after each resume, so a
		/// resume with no recorded pause adds nothing.
		/// </summary>
		private DateTime suspendTime;

		private BF_Enum.eMasterCupType masterCupType;

		/// <summary>
		/// Seconds allowed for a UFF fight, taken from the master cup table row.
		/// </summary>
		private float limitTime;

		/// <summary>
		/// The player's current score from their ranking info, shown as the max damage in UFF.
		/// </summary>
		[HideInInspector]
		public float maxScore;

		private MasterCupScheduleDesc masterCupScheduleDesc;

		private tb_Mastercup tbMasterCup;

		private bool isTimeOver;

		public void SetActive( bool _active )
		{
			this.gameObject.SetActive( _active );
		}

		public void Init(FF_InGame_Ui _inGame)
		{
			inGame = _inGame;

			// Both mode panels start hidden; SetStartFighting turns on only the one that matches
			// the cup type.
			SetActive( true );
			uffObj.SetActive(false);
			timeAttackObj.SetActive(false);

			isTimeOver = false;

			if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
			{
				masterCupType = BF_Singleton<BF_DataManager>.Instance.masterCupType;

				masterCupScheduleDesc = GameIoc.MasterCupViewModel.GetNowMasterCupDesc();
				maxScore = masterCupScheduleDesc.MasterCups.MyRankingInfo.UserScore;
				masterCupScheduleDesc = GameIoc.ViewModel.GetInstance<MasterCupViewModel>().GetNowMasterCupDesc();
				tbMasterCup = TableData.Instance.GetMastercup(masterCupScheduleDesc.MasterCups.MasterCupIndex);
				limitTime = tbMasterCup.LimitTime;
			}
		}

        public void SetStartFighting()
		{
			SetActive( true );

			// Zero elapsed time makes UFF show the full limit (180 seconds gives "3:00") and time
			// attack show "0.00".
			SetTime( 0.0f );

			if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
			{
				if (masterCupType == BF_Enum.eMasterCupType.UFF)
				{
					SetUffDamage( 0.0f );
					SetMaxUffDamage( maxScore );
					uffObj.SetActive(true);
				}
				else if (masterCupType == BF_Enum.eMasterCupType.TIME_ATTACK)
				{
					timeAttackObj.SetActive(true);
				}
			}
		}

		// Time
		public void SetTime(float _flowTime)
		{
			if (masterCupType == BF_Enum.eMasterCupType.UFF)
			{
				// At or past the limit the elapsed time is clamped so the display reads 0:00, the
				// fish is killed and its HP display refreshed; this repeats on every such call.
				if (limitTime <= _flowTime)
				{
					_flowTime = limitTime;
					inGame.fish.SetFishDie();
					inGame.fishInfo.SetHp();
				}

				// The remaining seconds are truncated to an int and then split: with a limit of
				// 180 and 65.7 elapsed, 114 remains, giving "1:54".
				int flowMinute = (int)(limitTime - _flowTime) / 60;
				int flowSecond = (int)(limitTime - _flowTime) % 60;
				textUffTime.text = string.Format("{0}:{1:D2}", flowMinute, flowSecond);
			}
			else if (masterCupType == BF_Enum.eMasterCupType.TIME_ATTACK)
			{
				// Elapsed seconds with two decimals, e.g. 12.345 shows "12.35".
				textTimeAttackTime.text = string.Format("{0:F2}", _flowTime);
			}
		}

		public void SetUffDamage(float _damage)
		{
			inGame.fishInfo.SetUffDamage( _damage );
		}

		public void SetMaxUffDamage(float _maxDamage)
		{
			inGame.fishInfo.SetMaxUffDamage( _maxDamage );
		}

		void OnApplicationPause(bool _bPause)
		{
			if( _bPause == true )
			{
				suspendTime = BF_Time.GetNowDateTime();
			}
			else
			{
				if (BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup)
				{
					DateTime resumeTime = BF_Time.GetNowDateTime();
					// A default suspendTime means no pause was recorded, so nothing is added.
					TimeSpan timeSuspended = suspendTime == default(DateTime) ? TimeSpan.Zero : resumeTime - suspendTime;
					suspendTime = default(DateTime);

					switch (BF_Singleton<BF_DataManager>.Instance.masterCupType)
					{
					case BF_Enum.eMasterCupType.UFF:
					case BF_Enum.eMasterCupType.TIME_ATTACK:
						// Paused for 30 seconds at a fightingTime of 50, the clock resumes at 80
						// and the display is redrawn right away.
						inGame.fightingTime += (float)timeSuspended.TotalSeconds;
						SetTime(inGame.fightingTime);
						break;
					}
				}
			}
		}
	}
}

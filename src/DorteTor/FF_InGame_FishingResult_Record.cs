/*
 * Fills one result row with a player's record: flag, name, formatted score, unit and avatar.
 * SetData takes a fish record and counts it only with a positive length. SetDataMasterCup takes a
 * ranking entry and counts any non-null one. Both copy the fields and then call SetRecord, which
 * formats the value by game mode and master cup type. The avatar is set separately, either by
 * downloading from a URL with SetPlayerImage or from the player's own thumbnail with SetMyImage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using BaseFrame;
using DorteTor;
using DorteTor.Service.Param;

namespace DorteTor
{
	public class FF_InGame_FishingResult_Record : MonoBehaviour
	{
		[SerializeField] private RawImage		playerImage;
		[SerializeField] private RawImage		iconFlag;
		[SerializeField] private Text			playerName;
		[SerializeField] private Text			textRankValue;
		[SerializeField] private Text			textRankUnit;

		private Texture2D		playerTexture;

		private bool existRecord;
		private string playerImageUrl;
		private string playerNickName;
		private string playerLang;
		private int recordValue;

		public void SetData(FishRecordFull _record)
		{
			// A record with a length of 0 or less is treated as no record.
			existRecord = ( _record != null && 0 < _record.fish_length );
			if ( existRecord )
			{
				playerImageUrl	= _record.pf_img;
				playerNickName	= _record.nickname;
				playerLang		= _record.lang;
				recordValue		= _record.fish_length;
			}
			SetRecord();
		}

		public void SetDataMasterCup( DorteTor.Service.Param.Ranking _record )
		{
			// Any non-null ranking counts, even one with a zero score.
			existRecord = !( _record == null );
			if ( existRecord )
			{
				playerImageUrl	= _record.pf_img;
				playerNickName	= _record.nickname;
				playerLang		= _record.lang;
				recordValue		= _record.score;
			}
			SetRecord();
		}

		private void SetRecord()
		{
			iconFlag.gameObject.SetActive(existRecord);

			if ( !existRecord )
			{
				// With no record the row shows dashes, with no unit and no flag.
				playerName.text	= "-";
				textRankValue.text = "-";
				textRankUnit.text = "";
				return;
			}

			iconFlag.texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIconFlag(playerLang);
			playerName.text = playerNickName;
			
			string rankScoreText = "";
			string rankUnitText = "";
			// In modes other than Stage and MasterCup, the value and unit are left empty.
			if( BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.Stage )
			{
				// Fish length is converted to the current distance unit with two decimals, and the
				// unit name comes from the enum.
				rankScoreText = String.Format("{0:F2}", BF_Util.ConvertUnitFishSize(recordValue));
				rankUnitText = BF_Singleton<BF_DataManager>.Instance.distanceUnitType.ToString();
			}
			else if( BF_Singleton<BF_DataManager>.Instance.inGameType == BF_Enum.eInGameType.MasterCup )
			{
				switch( BF_Singleton<BF_DataManager>.Instance.masterCupType )
				{
				case BF_Enum.eMasterCupType.UFF:
					// UFF shows the raw integer score with no unit.
					rankScoreText = recordValue.ToString();
					break;
				case BF_Enum.eMasterCupType.BIG_FISH:
					rankScoreText = String.Format("{0:F2}", BF_Util.ConvertUnitFishSize(recordValue));
					rankUnitText = BF_Singleton<BF_DataManager>.Instance.distanceUnitType.ToString();
					break;
				case BF_Enum.eMasterCupType.TIME_ATTACK:
					// The score is in milliseconds, so 83456 shows as "1:23:456".
					TimeSpan flowTime = TimeSpan.FromMilliseconds(recordValue);
					rankScoreText = string.Format("{0}:{1:D2}:{2:D3}", flowTime.Minutes, flowTime.Seconds, flowTime.Milliseconds);
					break;
				}
			}

			// Text
			textRankValue.text = rankScoreText;
			textRankUnit.text = rankUnitText;
		}

		public void SetPlayerImage(string _imageUrl)
		{
			// Cleared first, so a failed download leaves the image transparent.
			playerTexture = null;
			if ( string.IsNullOrEmpty(_imageUrl) )
			{
				SetPlayerImage();
			}
			else
			{
				StartCoroutine(GetTexture(_imageUrl));
			}
		}

		IEnumerator GetTexture(string _url)
		{
			var www = UnityEngine.Networking.UnityWebRequestTexture.GetTexture(_url);
			yield return www.SendWebRequest();
			// On an error the texture stays null, and the image is made clear.
			if (www.isNetworkError || www.isHttpError)
			{
			}
			else
			{
				playerTexture = ((UnityEngine.Networking.DownloadHandlerTexture)www.downloadHandler).texture;
			}

			// The request is disposed only after its texture has been read.
			UnityExtension.DisposeSafe(www);
			www = null;

			SetPlayerImage();
		}

		private void SetPlayerImage()
		{
			if ( playerTexture == null )
			{
				playerImage.color = Color.clear;
			}
			else
			{
				playerImage.texture = playerTexture;
				playerImage.color = Color.white;
			}
		}

		public void SetMyImage()
		{
			// Uses the player's own thumbnail from the profile view model, with no download.
			playerTexture = GameIoc.ViewModel.GetInstance<MyProfileViewModel>().GetPlayerThumbnail();

			if ( playerTexture == null )
			{
				playerImage.color = Color.clear;
			}
			else
			{
				playerImage.texture = playerTexture;
				playerImage.color = Color.white;
			}
		}
	}
}

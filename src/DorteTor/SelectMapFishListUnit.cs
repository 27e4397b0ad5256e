/*
 * Fills one row of the stage fish list from a FishWRPInfo record. Init looks up the fish in
 * TableData, shows its boss and predator marks, name and rarity markers, and tints the icon black
 * for a fish the player has not caught. The world-record holder's flag, nickname and length are
 * shown when a record exists; otherwise a dash stands in for the length.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DorteTor.Service.Param;
using DorteTor.Data;

namespace DorteTor
{
	public class SelectMapFishListUnit : MonoBehaviour
	{
		[Header("Rarity")]
		[SerializeField] private GameObject[] rarity;

		[Header("Top Data")]
		[SerializeField] private AtlasImage iconFish;
		[SerializeField] private Text textFishName;
		[SerializeField] private RawImage iconRecordPlayerCountryFlag;
		[SerializeField] private Text recordPlayerNickName;
		[SerializeField] private Text textFishLength;
		[SerializeField] private GameObject bossMark;
		[SerializeField] private GameObject predatorMark;
		
#region private variable
		private int count;
		private FishWRPInfo stageFishInfo;
		private bool isBlindFish;
#endregion private variable

		/// <summary>
		/// Called once by SelectMapFishInfo right after the row is cloned; _count is the row's
		/// position in the list.
		/// </summary>
		public void Init(FishWRPInfo _stageFishInfo, int _count)
		{
			count = _count;
			stageFishInfo = _stageFishInfo;

			
			tb_FishEx fishObject = TableData.Instance.GetFish(stageFishInfo.fish_idx);
			// A player_max_length of zero marks the fish as not yet caught.
			isBlindFish = stageFishInfo.player_max_length == 0 ? true : false;
			// Mark
			bossMark.SetActive(fishObject.IsBoss());
			predatorMark.SetActive(fishObject.IsPredator());

			textFishName.text = fishObject.GetName();

			// Shows as many rarity markers as the fish's Rarity value, from index 0 upward.
			for (int i = 0; i < rarity.Length; i++)
			{
				rarity[i].SetActive(i < fishObject.Rarity);
			}

			iconFish.spriteName = fishObject.Code;
			// Black renders the sprite as a silhouette for an uncaught fish, while white keeps its
			// own colours.
			iconFish.color = isBlindFish ? Color.black : Color.white;

			// Length is converted to the current unit and printed with two decimals, for example
			// 12.345 becomes "12.35" followed by distanceUnitType.
			if (stageFishInfo.world_record != null)
			{
				iconRecordPlayerCountryFlag.texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIconFlag(stageFishInfo.world_record.lang);
				recordPlayerNickName.text = stageFishInfo.world_record.nickname;
				textFishLength.text = $"{BF_Util.ConvertUnitFishSize(stageFishInfo.world_record.fish_length):F2}{BF_Singleton<BF_DataManager>.Instance.distanceUnitType}";
			}
			else
			{
				// Hides the record fields; the length text keeps the unit so the column stays
				// aligned.
				iconRecordPlayerCountryFlag.gameObject.SetActive(false);
				recordPlayerNickName.gameObject.SetActive(false);
				textFishLength.text = $"- {BF_Singleton<BF_DataManager>.Instance.distanceUnitType}";
			}
		}
		void CallBallTexture(Texture2D _texture)
		{
			iconRecordPlayerCountryFlag.texture = _texture;
		}

		public void OnBtnSelect()
		{
		}
	}
}

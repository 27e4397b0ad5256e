/*
 * Shows the player's rod in a fishing round. The first Init adds a PlayerCharacterSystem, loads
 * the rod-and-reel model, parents it under this object and keeps its Animator; every Init then
 * binds the lure and line and calls RefreshAll. SetStatus and SetFightingEvent map game states to
 * rod animation states, and Casting also throws the lure.
 */
using DorteTor;
using DorteTor.Data;
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 인게임 플레이어 낚싯대: 장착한 낚싯대, 릴, 루어, 줄을 보이고 게임 상태에 맞는 동작을 한다.
	/// 캐스팅 상태가 되면 루어를 던진다.
	/// </summary>
	public class FF_Rod : MonoBehaviour
	{
		public FF_Lure lure;
		public FF_RodLine rodLine;

		private FF_InGame_Ui inGame = null;
		private PlayerCharacterSystem playerCharacterSystem = null;
		private Animator rodAni = null;
		private SkinnedMeshRenderer[] skinnedMeshRenderers = new SkinnedMeshRenderer[0];

		public void Init(FF_InGame_Ui _inGame)
		{
			inGame = _inGame;

			// On a later Init the existing model is reused; only the lure, the line and the looks
			// are set again.
			if (playerCharacterSystem == null)
			{
				playerCharacterSystem = gameObject.AddComponent<PlayerCharacterSystem>();
				var playerObj = playerCharacterSystem.LoadRodAndReel(BF_Define.PLAYER_MESH_TYPE, BF_Define.PLAYER_BASE_PARTS_INDEX);
				playerObj.transform.SetParentLocalReset(transform);
				rodAni = playerObj.GetComponent<Animator>();
			}

			lure.Init(this, inGame);
			rodLine.Init(inGame);
			RefreshAll();
		}

		/// <summary>
		/// 장착 장비가 바뀐 뒤 모델, 루어 텍스처, 줄 색을 다시 맞춘다.
		/// </summary>
		public void RefreshAll()
		{
			playerCharacterSystem.RefreshRodAndReel();
			// The renderer list is taken again, inactive ones included, so that
			// SetActiveSkinnedMeshRenderers covers whatever exists after the refresh.
			skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);

			var lureItem = GameIoc.InventoryViewModel.GetEquipItemByType((int)BF_Enum.eItemType.Lure);
			// With no lure equipped, the lure keeps its previous texture.
			if (lureItem != null)
			{
				lure.SetTexture(lureItem.itemIndex);
			}

			var lineItem = GameIoc.InventoryViewModel.GetEquipItemByType((int)BF_Enum.eItemType.Line);
			var tbLine = lineItem != null ? tb_Item.Manager.GetItemByIndex(lineItem.itemIndex) : null;
			// The line colours need an item row with at least two hex colours: the first is the
			// start colour and the second is the end colour. Otherwise the line keeps its previous
			// colours.
			if (tbLine != null && tbLine.LineColor != null && 2 <= tbLine.LineColor.Length)
			{
				rodLine.startHexColor = tbLine.LineColor[0];
				rodLine.endHexColor = tbLine.LineColor[1];
			}
		}

		public void SetStatus(eInGameStatus _status)
		{
			switch (_status)
			{
				case eInGameStatus.Cast_ready:
					// Clearing the water flag and the target here means a new cast does not start
					// tied to the previous fish.
					rodLine.isFallDownWater = false;
					rodLine.target = null;
					RodAniPlay(BF_Enum.eRodAniValue.h_standby_loop);
					break;
				case eInGameStatus.Casting:
					RodAniPlay(BF_Enum.eRodAniValue.h_casting);
					lure.SetCasting();
					break;
				case eInGameStatus.Bite_ready:
					RodAniPlay(BF_Enum.eRodAniValue.h_casting_loop);
					break;
				case eInGameStatus.Bite_action:
					RodAniPlay(BF_Enum.eRodAniValue.h_bite);
					break;
				case eInGameStatus.Biting:
				// Statuses not listed in this switch leave the current animation playing.
				case eInGameStatus.Fighting:
					RodAniPlay(BF_Enum.eRodAniValue.h_tug_loop);
					break;
				case eInGameStatus.Fish_catch:
				case eInGameStatus.Landing:
					RodAniPlay(BF_Enum.eRodAniValue.h_landing);
					break;
				case eInGameStatus.Fish_escape:
				case eInGameStatus.Fail:
					RodAniPlay(BF_Enum.eRodAniValue.h_failed);
					break;
				case eInGameStatus.Fishing_Sunglasses:
					RodAniPlay(BF_Enum.eRodAniValue.h_sunglasses);
					break;
				case eInGameStatus.Fishing_Hifive:
					RodAniPlay(BF_Enum.eRodAniValue.h_enter_hifive);
					break;
			}
		}

		public void SetFightingEvent(eFightingEvent _event)
		{
			switch (_event)
			{
				case eFightingEvent.Fever_start:
					RodAniPlay(BF_Enum.eRodAniValue.h_tug_fever_loop);
					break;
				case eFightingEvent.RunAway_brake:
					RodAniPlay(BF_Enum.eRodAniValue.h_tug_brake_loop);
					break;
				// The end of a fever or a run-away returns the rod to the tug loop; other events
				// do not change the animation.
				case eFightingEvent.Fever_end:
				case eFightingEvent.RunAway_end:
					RodAniPlay(BF_Enum.eRodAniValue.h_tug_loop);
					break;
			}
		}

		/// <summary>
		/// 줄 끝을 이을 대상 (물고기 입).
		/// </summary>
		public void SetLineTarget(Transform _target)
		{
			rodLine.target = _target;
		}

		public void SetActiveSkinnedMeshRenderers(bool _isActive)
		{
			for (int i = 0; i < skinnedMeshRenderers.Length; i++)
			{
				skinnedMeshRenderers[i].enabled = _isActive;
			}
		}

		private void RodAniPlay(BF_Enum.eRodAniValue _aniName)
		{
			if (rodAni)
			{
				// The animator state is looked up by the enum member's name, so every eRodAniValue
				// name must match a state name in the controller exactly.
				rodAni.Play(_aniName.ToString());
			}
		}
	}
}

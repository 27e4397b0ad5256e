/*
 * Shows one partner skill slot: a level label, an icon from the atlas for the skill type, and lock
 * and selection markers. Clicking the slot reports its id and the slot itself through onClick,
 * then marks it selected. The owner can clear other slots with SetSelectObj.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;


namespace DorteTor
{
	public class PartnerSkillInfoItemViewController : MonoBehaviour
	{

		[SerializeField] private Text					textSkillLevel;

		[SerializeField] private AtlasImage				imageSkillThumbnail;

		[SerializeField] private Button					buttonSkillInfo;

		[SerializeField] private GameObject				objectLock;

		[SerializeField] private GameObject				objectSelect;

		private int										_selectIndex;

		private BaseFrame.BF_Enum.ePartnerSkillType		_type;

		public System.Action<int, PartnerSkillInfoItemViewController> onClick;

		public void Set( BaseFrame.BF_Enum.ePartnerSkillType type, int id, string condLevel, string skillId, bool isLock )
		{
			this._type					= type;
			_selectIndex				= id;
			// The selection marker is cleared on every Set, so a reused slot starts unselected.
			objectLock.SetActive( !isLock );
			objectSelect.SetActive( false );
			// 플레이어 레벨이랑 맞지 않으면 빈칸 처리
			if( isLock )
			{
				textSkillLevel.text		= string.Empty;
			}
			else
			{
				textSkillLevel.text		= "Lv " + condLevel;
			}

			switch( _type )
			{
			// Passive leaves the atlas as it was, so the sprite name below is read from whatever
			// atlas the image already holds.
			case BaseFrame.BF_Enum.ePartnerSkillType.Passive:
				break;
			case BaseFrame.BF_Enum.ePartnerSkillType.ActiveSkill:
				imageSkillThumbnail.atlas	= SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerActiveSkillBuff);
				break;
			case BaseFrame.BF_Enum.ePartnerSkillType.AutoSkill:    
				imageSkillThumbnail.atlas	= SingletonMonoBehaviour<AtlasManager>.Instance.GetAtlas(AtlasManager.AtlasType.PartnerAutoSkillBuff);
				break;
			}
			imageSkillThumbnail.spriteName	= skillId;
			// Listeners are cleared first, so calling Set again on a reused slot does not add a
			// second handler.
			buttonSkillInfo.onClick.RemoveAllListeners();
			buttonSkillInfo.onClick.AddListener( ButtonSelectObj );
		}

		public void ButtonSelectObj()
		{
			// The owner's callback runs before this slot's own marker is shown.
			UnityExtension.CallSafe( onClick, _selectIndex, this );
			objectSelect.SetActive( true );
		}

		public void SetSelectObj(bool isActive)
		{
			objectSelect.SetActive (isActive);
		}
	}
}

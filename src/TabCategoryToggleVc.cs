/*
 * One tab toggle in the shop screen. SetInfo stores its list position and owning
 * ShopViewController and shows its localized name. When the toggle turns on, it plays the button
 * sound and reports that position to TabCategoryToggleEvent.
 */
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

public class TabCategoryToggleVc : MonoBehaviour
{
	[SerializeField]
	private Text _text;

	[SerializeField]
	private Toggle _toggle;

	[SerializeField]
	private AtlasImage _teck;

	private int _index;

	private ShopViewController _shopVc;

	public void SetInfo(int index, ShopViewController shopVc, int cateIndex)
	{
		_index = index;
		_shopVc = shopVc;
		_text.text = BF_Singleton<BF_Localization>.Instance.GetText($"Tab_Category_{cateIndex}", eTextCategory.Shop);
	}

	public void SetToggle(bool active)
	{
		_toggle.isOn = active;
	}

	public void OnToggle(bool value)
	{
		if (value)
		{
			BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();
			_shopVc.TabCategoryToggleEvent(_index);
		}
	}
}

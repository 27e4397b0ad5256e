/*
 * One category toggle in the shop. SetInfo stores its position, owning controller and category,
 * and labels it with the localized "Shop_Category_{n}" text for that category. Turning it on
 * notifies the controller with the stored position, not the category.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

public class ShopCategoryToggleVc : MonoBehaviour
{
	[SerializeField]
	private Text _text;
	[SerializeField]
	private Toggle _toggle;
	[SerializeField]
	private AtlasImage _teck;
	private int _index;
    public int CateIndex { get { return _cateIndex; } }

    private DorteTor.ShopViewController _shopVc;
	private int _cateIndex;

	public void SetInfo(int index, DorteTor.ShopViewController shopVc, int cateIndex)
	{
		_index = index;
		_shopVc = shopVc;
		_cateIndex = cateIndex;
		_text.text = BF_Localization.Instance.GetText(string.Format("Shop_Category_{0}", cateIndex), BaseFrame.eTextCategory.Shop);
	}

	public void SetToggle(bool active)
	{
		_toggle.isOn = active;
	}

	public void OnToggle(bool value)
	{
		// Switching off is ignored, so only the toggle that turns on plays the sound and reports
		// to the controller.
		if (value == false)
			return;

		BF_Sound.Instance.PlayUiButtonSound();
		_shopVc.ShopCategoryToggleEvent(_index);
	}
}

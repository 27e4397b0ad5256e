/*
 * Builds one row for each of the 32 ability types, showing the player's total plus partner base
 * and buff values. Rows whose sum is zero or less are hidden. The first Set creates the rows and
 * later calls rewrite them in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using static BaseFrame.BF_Enum;
using DorteTor;

public class MyProfileStatusViewController : MonoBehaviour
{
	#region [SerializeField]

	[SerializeField]
	private GameObject objectStatusItem;

	[SerializeField]
	private GameObject objectStatusGrid;

	#endregion

	#region [Varibale]

	private List<MyProfileStatusScrollItemViewController> statusList;

	private float statusValue;

	private float[] partnerBaseAbility;
	private float[] partnerBuffAbility;

	#endregion

	private void Awake()
	{
		statusList = new List<MyProfileStatusScrollItemViewController>();
		statusList.Clear();

		// Both arrays have 33 entries so ability types 1 to 32 index them directly; slot 0 is not
		// displayed.
		partnerBaseAbility = new float[32 + 1];
		partnerBuffAbility = new float[32 + 1];
	}

	/// <summary>
	/// 세팅
	/// </summary>
	public void Set()
	{
		SetPartnerAbility();

		// Item set abilities are recalculated before the player totals are read in the loop.
		BF_Singleton<BF_DataManager>.Instance.itemData.SetItemSetAbility();

        for (int i = 1; i < 32 + 1; i++)
		{
			statusValue = 0f;
			statusValue = BF_Singleton<BF_DataManager>.Instance.playerData.GetTotalAbility((eAbilityType)i);
			statusValue += partnerBaseAbility[i];
			statusValue += partnerBuffAbility[i];
			AddStatusList(BF_Singleton<BF_Localization>.Instance.GetText(string.Format("AbilityName_{0}", i), eTextCategory.AbilityName), (eAbilityType)i, statusValue);
		}

		objectStatusGrid.transform.localPosition = new Vector3(objectStatusGrid.transform.localPosition.x, 0f, 0f);
	}

	private void SetPartnerAbility()
	{
		for (int i = 0; i < partnerBaseAbility.Length; i++)
		{
			partnerBaseAbility[i] = 0;
			partnerBuffAbility[i] = 0;
		}

		var baseStatus = DorteTor.GameIoc.PartnerViewModel.GetStatus(PartnerStatusFilter.AllPartner, true);
		var skillData = DorteTor.GameIoc.PartnerViewModel.GetPartnerSkill();
		var cheerData = DorteTor.GameIoc.PartnerViewModel.GetPartnerCheerData();
		foreach (var status in baseStatus)
		{
			// Base values are assigned, not added, so if a type repeats, its last value wins.
			partnerBaseAbility[(int)status.Type] = status.Value;
		}
		foreach (var passive in skillData.Passive)
		{
			for (int i = 0; i < partnerBuffAbility.Length; ++i)
			{
				partnerBuffAbility[i] += passive.Item.Ability[i];
			}
		}
		foreach (var cheer in cheerData)
		{
			if (!cheer.Selected) continue;

			for (int i = 0; i < partnerBuffAbility.Length; ++i)
			{
				partnerBuffAbility[i] += cheer.Item.Ability[i];
			}
			// Only the first selected cheer adds its abilities; the loop ends after it.
			break;
		}
	}

	/// <summary>
	/// 스테이터스 리스트 추가
	/// </summary>
	private void AddStatusList(string _name, eAbilityType _type, float _value)
	{
        string ability = BF_Singleton<BF_DataManager>.Instance.itemData.GetDisplayAbility(_type, _value);

		// Once 32 rows exist, row (type - 1) is reused, which holds because the first Set created
		// them in type order 1 to 32; for example, type 5 updates row 4.
		if (statusList.Count >= 32)
		{
			statusList[(int)_type - 1].Set(_name, ability);
			statusList[(int)_type - 1].gameObject.SetActive(0f < _value);
		}
		else
		{
			GameObject _obj = Instantiate(objectStatusItem, Vector3.zero, Quaternion.identity, objectStatusGrid.transform);
			if (0f < _value)
				_obj.SetActive(true);
			else
				_obj.SetActive(false);

			_obj.transform.localPosition = Vector3.zero;

			MyProfileStatusScrollItemViewController statusObj = _obj.GetComponent<MyProfileStatusScrollItemViewController>();
			statusObj.Set(_name, ability);
			statusList.Add(statusObj);
		}
	}
}

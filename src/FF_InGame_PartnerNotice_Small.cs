/*
 * Shows a smaller pooled partner notice that grows in vertically. The two openers share
 * SetCommonData and pick a random localized line. That line's key is built from the notice kind, a
 * variant number and the partner index. The auto-skill notice shrinks away by itself after
 * autoSkillActiveTime. The fish-die notice stays until AniPlayPopOff or Despawn is called. Despawn
 * also cancels any pending pop-off.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DG.Tweening;
using DorteTor;

public class FF_InGame_PartnerNotice_Small : MonoBehaviour
{
	[SerializeField]
	private Transform objTransform;
	[SerializeField]
	private RawImage iconPartner;
	[SerializeField]
	private Text textParnterName;
	[SerializeField]
	private Text comment;
	[SerializeField]
	private float autoSkillActiveTime;
	
	private PartnerDesc partnerData;

	private void SetCommonData()
	{
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;

		partnerData = GameIoc.PartnerViewModel.GetSelectedPartner();
		iconPartner.texture = ResourceHelper.GetPartnerTexture( BF_Enum.ePartnerTexture.PartnerSmall, partnerData.PartnerIndex, 0 );
		var partnerName = partnerData.NickName;
		if(string.IsNullOrEmpty(partnerName))
		{
			partnerName = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("PartnerName_{0}", partnerData.PartnerIndex), eTextCategory.Partner);
		}
		textParnterName.text = partnerName;

		// The notice starts flat with a y scale of 0 and grows to full height over 0.1 seconds.
		objTransform.localScale = new Vector3(1f, 0f, 1f);
		objTransform.DOScaleY(1f, 0.1f).SetEase(Ease.OutCubic);
	}

	private void SetComment(string _comment)
	{
		comment.text = _comment;
	}

	public void OpenAutoSkill()
	{
		SetCommonData();

		// num picks which variant of the line is shown.
		var num = BF_Util.RandomRange(1, 4);
		var str = BF_Singleton<BF_Localization>.Instance.GetText($"InGame_PartnerNotice_Auto_{num}_{partnerData.PartnerIndex}", eTextCategory.InGame);
		SetComment(str);

		// Only the auto-skill notice schedules its own removal.
		Invoke("AniPlayPopOff", autoSkillActiveTime);
	}

	public void OpenFishDie()
	{
		SetCommonData();

		var num = BF_Util.RandomRange(1, 4);
		var str = BF_Singleton<BF_Localization>.Instance.GetText($"InGame_PartnerNotice_Groggy_{num}_{partnerData.PartnerIndex}", eTextCategory.InGame);
		SetComment(str);
	}

	public void AniPlayPopOff()
	{
		// The notice shrinks to flat over 0.1 seconds and then despawns.
		objTransform.DOScaleY(0, 0.1f).SetEase(Ease.OutCubic).OnComplete(Despawn);
	}

	public void Despawn()
	{
		// The pending pop-off is canceled, so it cannot fire on this pooled object after it is
		// reused.
		CancelInvoke("AniPlayPopOff");
		BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Ui, transform);
	}
}

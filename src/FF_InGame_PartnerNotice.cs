/*
 * Slides a pooled notice in from startPosX to endPosX. It shows the selected partner's portrait
 * for the given emotion, the partner's name and a comment. After _during seconds it returns itself
 * to the UI pool, and a value of zero or less leaves it on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using DG.Tweening;
using DorteTor;

public class FF_InGame_PartnerNotice : MonoBehaviour
{
	[SerializeField]
	private RawImage imagePartner;
	[SerializeField]
	private Text textParnterName;
	[SerializeField]
	private Text comment;

	[SerializeField] float		startPosX;
	[SerializeField] float		endPosX;
	[SerializeField] float		animationTime;

	public void Open( string _comment, int _emotionType, float _during )
	{
		// Scale and position are reset because the pooled object may keep values from an earlier
		// use.
		this.transform.localScale = Vector3.one;
		this.transform.localPosition = new Vector3( startPosX, 0.0f );

		this.transform.DOLocalMoveX( endPosX, animationTime ).SetEase( Ease.OutCubic );

		PartnerDesc selectedPartnerDesc = GameIoc.PartnerViewModel.GetSelectedPartner();

		imagePartner.texture = ResourceHelper.GetPartnerTexture( BF_Enum.ePartnerTexture.PartnerSmall, selectedPartnerDesc.PartnerIndex, _emotionType );
		var partnerName = selectedPartnerDesc.NickName;
		// An empty nickname falls back to the localized default name for the partner index.
		if(string.IsNullOrEmpty(partnerName))
		{
			partnerName = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("PartnerName_{0}", selectedPartnerDesc.PartnerIndex), eTextCategory.Partner);
		}
		textParnterName.text = partnerName;

		comment.text = _comment;

		if( 0.0f < _during )
		{
			// RemoveNotice is called by name after the delay.
			Invoke( "RemoveNotice", _during );
		}
	}

	void RemoveNotice()
	{
		BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn( BF_PoolManager.ePoolMgrCategory.Ui, this.transform );
	}
}

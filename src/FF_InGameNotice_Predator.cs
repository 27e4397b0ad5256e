/*
 * Introduces the predator fish from fishData.GetPredatorFish. It shows a boss mark, the name, and
 * four icon rows (rarity, hp, str, dex), each lighting its first N icons, where N is the matching
 * fish value. The hide sequence runs a white fade and a camera flash, applies the predator data,
 * sets the fighting status, and then deactivates.
 */
using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

public class FF_InGameNotice_Predator : MonoBehaviour
{
	private FF_InGame_Ui inGame = null;
	
	public Text fishName = null;

	public GameObject[] mark = null;
	public GameObject[] rarityIcon = null;
	public GameObject[] hpIcon = null;
	public GameObject[] strIcon = null;
	public GameObject[] dexIcon = null;

	public void Init(FF_InGame_Ui _inGame)
	{
		if(null == inGame)
		{
			inGame = _inGame;
		}
		gameObject.SetActive(false);
	}

	public void SetActive(bool _isActive)
	{
		if(_isActive)
		{
			gameObject.SetActive(true);

			// Every mark is cleared first, so marks from a previous fish do not carry over.
			for(int i = 0; i < mark.Length; ++i)
			{
				mark[i].SetActive(false);
			}
			
			tb_FishEx fish = BF_Singleton<BF_DataManager>.Instance.fishData.GetPredatorFish();
			
			// isKing is fixed at false here, so only mark[0] can be lit.
			bool isKing = false;
			
			// 보스라면
			if(fish.IsBoss())
			{
				mark[0].SetActive(true);
			}
		
			// 결정체
			if(isKing)
			{
				mark[1].SetActive(true);
			}

			fishName.text = fish.GetName();

			// 레어도 표시
			for(int i = 0; i < rarityIcon.Length; ++i)
			{
				// With Rarity 3 and five icons, icons 0 to 2 are on and icons 3 and 4 are off;
				// values above the icon count light all of them.
				if(i < fish.Rarity)
				{
					rarityIcon[i].SetActive(true);
				}
				else
				{
					rarityIcon[i].SetActive(false);
				}
			}

			// 체력 표시
			for(int i = 0; i < hpIcon.Length; ++i)
			{
				if(i < fish.Viewhp)
				{
					hpIcon[i].SetActive(true);
				}
				else
				{
					hpIcon[i].SetActive(false);
				}
			}
		
			// 힘 표시
			for(int i = 0; i < strIcon.Length; ++i)
			{
				if(i < fish.Viewstr)
				{
					strIcon[i].SetActive(true);
				}
				else
				{
					strIcon[i].SetActive(false);
				}
			}
		
			// 민첩 표시
			for(int i = 0; i < dexIcon.Length; ++i)
			{
				if(i < fish.Viewdex)
				{
					dexIcon[i].SetActive(true);
				}
				else
				{
					dexIcon[i].SetActive(false);
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	private System.Collections.IEnumerator Coroutine(float _duration)
	{
		// The coroutine waits _duration through BF_Util.WaitForRealSeconds, then runs the hide
		// sequence.
		yield return StartCoroutine(BF_Util.WaitForRealSeconds(_duration));
		InvokeHide();
	}

	private void InvokeHide()
	{
		inGame.ShowWhiteFadeEffect();
		BF_Camera.Instance.CameraControllerFenvitec(eCameraType.Fenvitec_FireTailFlash, false, 0.5f);
		
		// The predator data is applied before the fighting status is set.
		inGame.ApplyPredatorFishData();
		inGame.SetFightingStatus();
		
		SetActive(false);
	}
}

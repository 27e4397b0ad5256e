using BaseFrame;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Introduces the hooked fish from fishData.GetTbFish, using the same mark and icon-row layout as
/// the predator notice. The name and rarity appear only once inGame.retryCount is above 0, while
/// hp, str and dex are always shown. Hiding sets the fighting status and then deactivates.
/// </summary>
public class FF_InGameNotice_Strike : MonoBehaviour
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

			for(int i = 0; i < mark.Length; ++i)
			{
				mark[i].SetActive(false);
			}
			
			tb_FishEx fish = BF_Singleton<BF_DataManager>.Instance.fishData.GetTbFish();
			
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

			// 재시도 횟수에 따라서 물고기 이름을 다르게 표시
			fishName.text = 0 < inGame.retryCount ? fish.GetName() : "???";

			// 레어도 표시
			for(int i = 0; i < rarityIcon.Length; ++i)
			{
				// 재시도 횟수에 따라서 레어도 표시 여부를 결정
				if(0 < inGame.retryCount && i < fish.Rarity)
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
				// With Viewhp 2, hp icons 0 and 1 are lit and the rest are off.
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
		yield return StartCoroutine(BF_Util.WaitForRealSeconds(_duration));
		InvokeHide();
	}

	private void InvokeHide()
	{
		// The fighting status is set before the panel deactivates.
		inGame.SetFightingStatus();
		
		SetActive(false);
	}
}

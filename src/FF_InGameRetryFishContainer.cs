/*
 * Shows the retry container and moves the in-game fish under fishParent.
 */
using BaseFrame;
using UnityEngine;

public class FF_InGameRetryFishContainer : MonoBehaviour
{
	private FF_InGame_Ui inGame = null;
	
	public GameObject fishParent = null;
	
	public void Init(FF_InGame_Ui _inGame)
	{
		inGame = _inGame;
		gameObject.SetActive(false);
	}

	public void SetRetryFish()
	{
		gameObject.SetActive(true);
		
		// The object reparented is inGame.fishTransform, while the resets below apply to
		// inGame.fish's transform.
		inGame.fishTransform.SetParent(fishParent.transform);
		inGame.fish.transform.localEulerAngles = Vector3.zero;
		inGame.fish.transform.localPosition = Vector3.zero;
		inGame.fish.transform.localScale = Vector3.one;
	}

	public void DestroyFish()
	{
		// Only the container is hidden; nothing is destroyed or reparented back.
		gameObject.SetActive(false);
	}
}

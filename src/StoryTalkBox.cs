/*
 * Shows one speech bubble, marks which side is speaking and plays its animation.
 */
using BaseFrame;
using UnityEngine;

public class StoryTalkBox : MonoBehaviour
{
	[SerializeField]
	private GameObject[] talkMark;

	[SerializeField]
	private Animator animator;

	private void Awake()
	{
		// Replaces any Inspector-assigned Animator with the one on this object.
		animator = GetComponent<Animator>();
	}

	public void SetActive(bool _isActive)
	{
		base.gameObject.SetActive(_isActive);
	}

	public void SetData(bool _isActive, string _aniName, eMissionStoryActivePos _activePos)
	{
		SetActive(_isActive);
		if (_isActive)
		{
			// Both marks are cleared first: None lights the first, Right the second and All both.
			// Any other position lights none. talkMark needs at least two entries.
			talkMark[0].SetActive(value: false);
			talkMark[1].SetActive(value: false);
			if (_activePos == eMissionStoryActivePos.None)
			{
				talkMark[0].SetActive(value: true);
			}
			else if (_activePos == eMissionStoryActivePos.Right)
			{
				talkMark[1].SetActive(value: true);
			}
			else if (_activePos == eMissionStoryActivePos.All)
			{
				talkMark[0].SetActive(value: true);
				talkMark[1].SetActive(value: true);
			}
			PlayAni(_aniName);
		}
	}

	public void PlayAni(string _aniName)
	{
		animator.Play(_aniName);
	}
}

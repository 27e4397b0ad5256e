/*
 * Activates only the talk box at _talkBoxId and hides the rest; an id outside the array hides them
 * all.
 */
using BaseFrame;
using UnityEngine;

public class StoryTalkBoxManager : MonoBehaviour
{
	[SerializeField]
	private StoryTalkBox[] storyTalkBox;

	public void SetData(int _talkBoxId, string _aniName, eMissionStoryActivePos _activePos)
	{
		for (int i = 0; i < storyTalkBox.Length; i++)
		{
			storyTalkBox[i].SetData(i == _talkBoxId, _aniName, _activePos);
		}
	}
}

/*
 * Exposes a tutorial talk box's NPC name text, story text and next indicator, and plays animations
 * on the Animator found on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

using BaseFrame;

namespace DorteTor
{
	public class TutorialChapter_TalkBoxInfo : MonoBehaviour
	{
		[SerializeField]
		private Text textNpcName;

		[SerializeField]	// 튜토리얼 이야기.
		private Text textStory;

		[SerializeField]
		private GameObject nextObj;

		private Animator ani;

		void Awake()
		{
			// PlayAni relies on this cached Animator, so it must not be called before Awake runs.
			ani = gameObject.GetComponent<Animator>();
		}

		public void SetActive( bool _isActive )
		{
			gameObject.SetActive(_isActive);
		}

		public Text GetTextNpcName()
		{
			return textNpcName;
		}		

		public void SetNpcName(string _str)
		{
			textNpcName.text = _str;
		}

		public Text GetTextStory()
		{
			return textStory;
		}

		public void SetStory(string _str)
		{
			textStory.text = _str;
		}

		public GameObject GetNextObj()
		{
			return nextObj;
		}

		public void PlayAni( string _aniName )
		{
			ani.Play( _aniName );
		}
	}
}

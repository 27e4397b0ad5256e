/*
 * Plays a scripted NPC dialogue for one tutorial contents type, one table row at a time. Show
 * reads the type from its parameters and loads that type's rows, and SetNextStory shows each row's
 * NPC and localized line. Update types the line out on unscaled time, revealing rich-text tags in
 * one step, and shows the next mark once the line is complete. OnBtnNext, which the back key also
 * calls, either finishes the typing or moves on. After the last row, and only when connected to
 * the server, completion is sent; on success the matching TutorialManager entry is updated and the
 * popup is popped.
 */
using BaseFrame;
using DorteTor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
public class Popup_ContentsTutorial : DorteTor.PopupViewController
{
	//---------------------------------------------------------------

	[SerializeField]	private CanvasGroup				canvasGroupNpc			= null;
	[SerializeField]	private CanvasGroup				canvasGroupTalk			= null;
	[SerializeField]	private StoryCharacter				storyCharacter			= null;
	[SerializeField]	private Text				textNpcName				= null;
	[SerializeField]	private Text				textStory				= null;
	[SerializeField]    private GameObject          nextMarkObj = null;
	
	[SerializeField]	private Color				playerNameColor			= Color.white;
	
	[SerializeField]	private float				makerShowHideTime		= 0f;
	[SerializeField]	private float				makerDurationTime		= 0f;
	[SerializeField]	private float				storyTextSpeedTime		= 0f;

	private eContentsTutorialType contentsType = eContentsTutorialType.None;
	private List<DorteTor.Data.tb_ContentstutorialContents> tbContentsTuto = null;
	private int storyId = 0;
	private string npcAni = string.Empty;
	private int npcFaceId = 0;

	//---------------------------------------------------------------

	private DG.Tweening.Sequence		sqMakerAni				= null;
	
	/// <summary>
	/// OnBtnNext moves to the next row only while this is exactly 0.
	/// </summary>
	private float				autoProgressWaitTime	= 0.0f;
	
	/// <summary>
	/// Index of the next row to show; SetTextStory raises it right after a row is shown, so with 3
	/// rows, tapping after the third line (index 3) ends the tutorial.
	/// </summary>
	private int					storyProgressIndex		= 0;
	private int					maxStoryCount			= 0;
	
	private float				textWaitTimer			= 0.0f;
	private string              wholeText               = string.Empty;
	/// <summary>
	/// Count of wholeText characters already revealed, while typeText holds those characters; both
	/// restart at 0 and empty in SetText.
	/// </summary>
	private int					currentTextIndex		= 0;
	private string              typeText                = string.Empty;
	
	private bool                bSkipTextAni            = false;
	/// <summary>
	/// Gates the typing in Update; cleared while a new row is being set up and set again once its
	/// text is ready.
	/// </summary>
	private bool				enableUpdateStoryText	= false;


	//---------------------------------------------------------------
	private void Awake()
	{
		InitInternalButton();
		InitInternalLabel();
	}
	
	public override void OnBackKey()
	{
		// The back key acts like a tap, so it cannot close the popup partway through.
		OnBtnNext();
	}

	public override void Show(Parameters parameters)
	{
		base.Show(parameters);

		contentsType = parameters.GetValue<eContentsTutorialType>("ContentsTutorialType");

		// Rows come back in the order they are played; the enum is passed as its int value.
		tbContentsTuto = DorteTor.Data.tb_ContentstutorialContents.Manager.GetContents((int)contentsType);

		maxStoryCount = tbContentsTuto.Count;
		storyProgressIndex = 0;

		textStory.text = string.Empty;

		// Shows the first row; with no rows it goes straight to the completion step.
		SetNextStory();
	}

	private void SetText(string _txt)
	{
		typeText = string.Empty;
		textWaitTimer = 0.0f;
		bSkipTextAni = false;
		currentTextIndex = 0;
		// Replaces each '|' with a line break, so "Hi|There" shows on two lines.
		wholeText = CheckStoryText(_txt);
	}

	private string CheckStoryText(string _str)
	{
		_str = _str.Replace("|", "\n");

		return _str;
	}

	private void SetNextStory()
	{
		// Past the last row. Completion is sent only when connected, and either way nothing on
		// screen changes here; the popup closes only in the success callback.
		if (maxStoryCount <= storyProgressIndex)
		{
			if(BF_App.Instance.IsConnectServer())
			{
				var req = DorteTor.Service.UserConstentsTutoralService.Spawn();
				req.Context.contents_type = (int)contentsType;
				req.Request().OnSuccess(res => {
					OnCompleteServerTutorialIntro(res.contentstutorial);
				});
			}
			return;
		}

		SetActiveNextMark(false);

		enableUpdateStoryText = false;

		if (sqMakerAni != null &&
		    DG.Tweening.TweenExtensions.IsActive(sqMakerAni))
		{
			// Stops a running marker sequence before the new row, without jumping it to its end.
			DG.Tweening.TweenExtensions.Kill(sqMakerAni, false);
		}

		storyId = tbContentsTuto[storyProgressIndex].StoryId;
		npcAni = tbContentsTuto[storyProgressIndex].NpcAni;
		npcFaceId = tbContentsTuto[storyProgressIndex].NpcFace;
		SetNpc();

		textStory.text = string.Empty;

		textNpcName.gameObject.SetActive(false);

		SetTextStory();
	}


	private void SetNpc()
	{
		// An NpcAni of "0" means the row has no NPC: the portrait is left as it was, and
		// SetTextStory hides the name.
		if(!string.Equals(npcAni, "0"))
		{
			canvasGroupNpc.alpha = 1f;
			storyCharacter.SetDataForTutorial(npcFaceId, npcAni);
		}
	}

	private void SetTextStory()
	{
		string text = string.Empty;
		// If storyId is not positive, the line text is empty, and OnBtnNext passes such a line at
		// once.
		if(storyId > 0)
		{
			textNpcName.gameObject.SetActive(!string.Equals(npcAni, "0"));
			// The text key is built from the type and story id, e.g. type 3 and story 12 give
			// "TutorialStory_Contents_3_12".
			text = BF_Localization.Instance.GetText(string.Format("TutorialStory_Contents_{0}_{1}", (int)contentsType, storyId), eTextCategory.TutorialStory);
		}

		SetText(text);
		enableUpdateStoryText = true;

		// Raised only after the text is set, so the next SetNextStory reads the following row.
		storyProgressIndex++;
	}

	private void Update()
	{
		if (textStory.gameObject.activeSelf == false)
		{
			return;
		}

		if (enableUpdateStoryText == false)
		{
			return;
		}

		textWaitTimer += Time.unscaledDeltaTime;

		// Reveals at most one character per frame, and only after storyTextSpeedTime seconds: with
		// 0.05, "Hello" takes about 0.25 s. The timer restarts with each character.
		if (storyTextSpeedTime <= textWaitTimer && currentTextIndex < wholeText.Length)
		{
			if (bSkipTextAni)
			{
				// Skipping jumps the index to the end, so SetStoryText shows the full line and its
				// tag loop has nothing left to read.
				currentTextIndex = wholeText.Length;
				SetStoryText(wholeText);
			}
			else
			{
				typeText += wholeText[currentTextIndex];
				textWaitTimer = 0.0f;
				currentTextIndex++;

				SetStoryText(typeText);
			}
		}
	}
	
	private void SetStoryText(string _text)
	{
		// When the newest character is '<', the rest up to the first '>' that follows a later '<'
		// is added at once. For "<b>hi</b>!", typing '<' reveals "<b>hi</b>" and leaves the index
		// at 9, on '!', so the Text never shows a half-typed tag.
		if (_text[currentTextIndex - 1].ToString() == "<")
		{
			bool starTagCheck = false;

			//출력되지 않은 텍스트의 <> 비교
			for (int i = currentTextIndex; i < wholeText.Length; i++)
			{
				typeText += wholeText[i];

				if (wholeText[i].ToString() == "<")
				{
					starTagCheck = true;
				}
				else if (starTagCheck == true)
				{
					if (wholeText[i].ToString() == ">")
					{
						_text = typeText;
						currentTextIndex++;
						break;
					}
				}

				currentTextIndex++;
			}
		}

		textStory.text = _text;

		// The whole line is revealed, so the next mark appears.
		if (currentTextIndex == wholeText.Length)
		{
			CheckClickInfoText();
		}
	}

	public void OnBtnNext()
	{
		// Ignores taps after a non-empty line is set but before its first character appears. A row
		// with empty text passes on, since its length 0 is not below index 0.
		if (textStory != null && string.Equals(textStory.text, string.Empty) == true && !string.Equals(wholeText, string.Empty))
		{
			return;
		}

		//다 보여졌을경우 다음 화면으로 넘어감.
		if (wholeText.Length <= currentTextIndex)
		{
			if (autoProgressWaitTime == 0.0f)
			{
				SetNextStory();
			}
		}
		//텍스트가 보여지는 중에 버튼 눌렀을 경우 팝업의 모든 텍스트가 나옴.
		else
		{
			// The rest of the line appears in the next Update once storyTextSpeedTime has passed,
			// while the next mark shows at once.
			bSkipTextAni = true;
			CheckClickInfoText();
		}
	}

	 private void CheckClickInfoText()
	{
		 SetActiveNextMark(true);
	}

	private void SetActiveNextMark(bool _isActive)
	{
		nextMarkObj.SetActive(_isActive);
	}

	public void OnBtnClose()
	{
		// Closes without sending any completion to the server.
		DorteTor.FlowNavigationHelper.Pop(this);
	}
	
	private void OnCompleteServerTutorialIntro(DorteTor.Service.Param.ContentsTutorialType contentTutoType)
	{
		var tutoList = BF_Singleton_MonoBehaviour<TutorialManager>.Instance.contentsTutorialList;
		// Copies the server's state onto the local entry with the same contents_type.
		tutoList.Find(x => x.contents_type == contentTutoType.contents_type).contents_state = contentTutoType.contents_state;
		DorteTor.FlowNavigationHelper.Pop(this);;
	}
}
}

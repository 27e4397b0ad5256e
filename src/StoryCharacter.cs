/*
 * Displays a story NPC as base and face images driven by an Animator. The story, tutorial and
 * partner level-up entry points each set the NPC id, then swap the face texture and play the named
 * animation state. DespawnNpc returns the object to the Story pool.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

public class StoryCharacter : MonoBehaviour
{
	[SerializeField]
	private RawImage imageBase;

	[SerializeField]
	private RawImage imageFace;

	private Animator animator;

	private int npcId;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void SetData(int _nowPos, eMissionStoryActivePos _activePos, int _npcId, int _faceId, string _aniName)
	{
		// For the None or Right position, the slot matching the active one moves its parent last
		// among siblings so it draws above the others.
		if (_activePos == eMissionStoryActivePos.None || _activePos == eMissionStoryActivePos.Right)
		{
			if (_nowPos == (int)_activePos)
			{
				base.transform.parent.SetAsLastSibling();
			}
		}
		// Must be set before SetFace, which uses it to pick the texture.
		npcId = _npcId;
		SetFace(_faceId);
		PlayAni(_aniName);
	}

	public void SetDataForTutorial(int _faceId, string _aniName)
	{
		npcId = 70001;
		SetFace(_faceId);
		PlayAni(_aniName);
	}

	public void SetDataForPartnerLevelUpNoti(int _partnerIndex, int _faceId, string _aniName)
	{
		npcId = _partnerIndex;
		SetFace(_faceId);
		PlayAni(_aniName);
	}

	public void SetFace(int _faceId)
	{
		// Face id 0 hides the face image, though a texture is still assigned.
		imageFace.gameObject.SetActive(_faceId != 0);
		imageFace.texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureStoryCharacterFace(npcId, _faceId);
	}

	public void PlayAni(string _aniName)
	{
		animator.Play(_aniName);
	}

	public void DespawnNpc()
	{
		BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Story, base.transform);
	}
}

/*
 * Moves the fishing lure. SetCasting picks a random casting distance and tweens the lure along a
 * jump arc. The arc ends at a point whose z is that distance divided by a constant. When the jump
 * finishes, and the game is still in Casting, a splash sound and effect play on the water surface
 * and the rod line is marked as in the water. Init must run first because it supplies the rod, the
 * game UI and the lure material.
 */
using UnityEngine;
using DG.Tweening;
using BaseFrame;

namespace DorteTor
{
	public class FF_Lure : MonoBehaviour
	{
		[SerializeField] 
		MeshRenderer meshRenderer;
		[HideInInspector]
		public float castingDistance;

		private Material mat;

		FF_Rod rod;
		FF_InGame_Ui inGame;
		
		public void Init(FF_Rod _rod, FF_InGame_Ui _inGame)
		{
			rod = _rod;
			inGame = _inGame;
			// The first material is cached once, because Renderer.materials returns instance
			// copies; SetTexture changes this lure's copy only.
			if (mat == null)
			{
				mat = meshRenderer.materials[0];
			}
		}

		public void SetCasting()
		{
			castingDistance = BF_Util.RandomRange(BF_Define.POINT_CASTING, BF_Define.POINT_CASTING + 10.0f);
			
			float delay = 0.45f;
			Sequence mySequence = DOTween.Sequence();
			// The jump starts after a 0.45 s delay.
			mySequence.SetDelay(delay);
			mySequence.Append(transform.DOJump(new Vector3(1.5f, -0.1f, castingDistance / BF_Define.CALCULATE_CASTING_FISH_POS_FOR_DISTANCE), 10, 0, BF_Define.CASTINT_TIME, false));
			mySequence.OnComplete(OnCompleteCastingLureDown);
		}

		void OnCompleteCastingLureDown()
		{
			// If the status has moved past Casting by the time the lure lands, no splash happens
			// and the line state is left unchanged.
			if(inGame.GetStatus() == eInGameStatus.Casting)
			{
				BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Water_Plop);
				
				inGame.LurePlop = BF_Singleton_MonoBehaviour<BF_PoolManager>.Instance.SpawnEffect(BF_PoolManager.ePoolMgrCategory.Effect, "Water_Plop", true);
				// Setting y to 0 puts the splash on the water plane under the lure.
				inGame.LurePlop.position = new Vector3(transform.position.x, 0, transform.position.z);
				
				rod.rodLine.isFallDownWater = true;
			}
		}
		
		public void SetPosition(Vector3 _v3)
		{
			transform.position = _v3;
		}
		
		public Vector3 GetPosition()
		{
			return transform.position;
		}

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}
		
		public void SetTexture(int _itemIndex)
		{
			mat.mainTexture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureEquipItem((int)eEquipItemType.Lure, _itemIndex);
		}
	}
}

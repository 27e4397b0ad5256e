/*
 * Shows a lock over a piece of content. SetData finds the first Contentsunlock row whose code
 * matches contentsCode and compares that row's level condition with the player's level; SetData
 * must be called again for the display to change.
 */
using System.Linq;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	/// <summary>
	/// 잠긴 컨텐츠 표시. 플레이어 레벨이 Contentsunlock 테이블의 조건보다 낮으면 잠금과 필요 레벨을 보인다.
	/// </summary>
	public class ContentsUnLockInfo : MonoBehaviour
	{
		[SerializeField] private BF_Enum.eContentsUnlockCode contentsCode;
		[SerializeField] private GameObject lockObj = null;
		[SerializeField] private Text textUnlockLevel = null;

		public void SetData()
		{
			var tbContentsunlock = TableData.Instance.GetContentsunlockRaw().Values.FirstOrDefault(x => x.ContentsCode == (int)contentsCode);
			// When no row matches, the content is never locked. A player level equal to the
			// condition unlocks it; for example, level 5 against a condition of 5 is unlocked.
			bool isLock = tbContentsunlock != null && BF_DataManager.Instance.playerData.PlayerLevel.Value < tbContentsunlock.ContentsUnlockCondCount;

			lockObj.SetActive(isLock);
			if (isLock)
			{
				textUnlockLevel.text = string.Format("Lv.{0}", tbContentsunlock.ContentsUnlockCondCount);
			}
		}
	}
}

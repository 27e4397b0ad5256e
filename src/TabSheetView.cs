using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;
using BaseFrame;
using System.Collections;

/// <summary>
/// Base class for a single tab page. Subclasses override these hooks.
/// </summary>
public class TabSheetView : MonoBehaviour
{
	// view 로딩되면 서버데이터에 맞게 초기화 대기합니다.
	public virtual IEnumerator OnPrepareSheet()
    {
		yield break;
	}

	// view hide 되면 데이타 정기화 합니다.
	public virtual void OnFinishSheet()
    {

	}

	// 화면에 출력될때
	public virtual void OnActiveSheet()
    {

	}
}

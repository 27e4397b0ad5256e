/*
 * Numbers each listed cell from 1. Cell i gets count i + i (0, 2, 4, ...), no thumbnail and no
 * special marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttendanceEventViewController : MonoBehaviour
{
  [SerializeField] RawImage imageEventThumbnail;
  [SerializeField] List<AttendanceEventScrollItemViewController> item;

  public void Set()
  {
    for (var i = 0; i < item.Count; ++i)
    {
      item[i].Set(i + 1, i + i, null, false);
    }
  }
}

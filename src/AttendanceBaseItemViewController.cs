/*
 * Shows one attendance reward cell: its day index, reward count, item sprite, a special-reward
 * marker and a claimed check. It exposes its Animator so the owning view can switch the cell's
 * animation on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttendanceBaseItemViewController : MonoBehaviour
{
  [SerializeField] private Text _textIndex;
  [SerializeField] private Text _textCount;
  [SerializeField] private AtlasImage _Img;
  [SerializeField] private GameObject _specialObj;
  [SerializeField] private GameObject _rewardedCheckObj;
  [SerializeField] private Animator _animator;

  public Animator Animator => _animator;

  public void SetInfo(int index, int count, string spriteName, bool special, bool rewarded)
  {
    _textIndex.text = index.ToString();
    _textCount.text = count.ToString();
    _Img.spriteName = spriteName;
    _specialObj.SetActive(special);
    _rewardedCheckObj.SetActive(rewarded);
  }
}

/*
 * Builds a list of partner buff icons under a content transform and rebuilds it whenever a
 * ChangePartnerBuff message arrives. Setup must run before the list appears, and Release ends the
 * subscription. Both track the subscription through DisposableManager, keyed by this component.
 */
using System;
using UnityEngine;
using UniRx;
using BaseFrame;

namespace DorteTor
{
  public partial class AllBuffListViewController : MonoBehaviour
  {
    [SerializeField] GameObject _buffPrefeb;
    [SerializeField] Transform _content;
    [SerializeField] bool _visiblePartnerBuff;
    [SerializeField] bool _visibleWorldBuff;
    [SerializeField] bool _visibleStageBuff;

    public void Setup()
    {
      // Disposing earlier subscriptions first keeps repeated Setup calls from stacking duplicate
      // Refresh handlers.
      DisposableManager.Dispose(this);
      DisposableManager.Add(this,
                            MessageBroker
                              .Default
                              .Receive<ChangePartnerBuff>()
                              .Subscribe(_ => Refresh()));

      Refresh();
    }

    public void Release()
    {
      ClearList();
      DisposableManager.Dispose(this);
    }

    void Refresh()
    {
      ClearList();

      // 동료버브
      if (_visiblePartnerBuff)
        SetupPartnerBuff();
    }

    void ClearList()
    {
      // Object.Destroy is deferred to the end of the frame, so childCount does not shrink while
      // this loop runs and indexing reaches every child.
      for (var i = 0; i < _content.childCount; i++)
        UnityEngine.Object.Destroy(_content.GetChild(i).gameObject);
    }

    void SetupPartnerBuff()
    {
      var vm = GameIoc.ViewModel.GetInstance<PartnerViewModel>();
      var buffList = vm.GetBuffSpriteIdList();

      // Each entry pairs an atlas (Item1) with a sprite name (Item2), and one prefab copy is made
      // per entry.
      foreach (var buff in buffList)
      {
        var obj = UnityEngine.Object.Instantiate(_buffPrefeb);
        obj.transform.SetParentLocalReset(_content.transform);
        obj.SetActive(true);

        var buffIcon = obj.GetComponentInChildren<AtlasImage>();
        buffIcon.atlas = buff.Item1;
        buffIcon.spriteName = buff.Item2;
      }
    }
  }
}

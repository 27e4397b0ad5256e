/*
 * Displays one fish bowl's name and its possible drops as cloned reward units in a grid,
 * optionally with a button that claims the bowl's gift. OpenPopupFishBowlInfo stores the bowl id
 * and rebuilds the drop list from the tb_ItemDrop rows whose RewardGroupType matches the bowl's
 * DropTypeMatch, then shows the popup. The claim coroutine later reads that stored id. A blind
 * image is switched on while the popup is open and switched off in Hide.
 */
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorteTor
{
    public class Partner_PopupFishBowlDescription : PopupViewController
    {
        [SerializeField]
        private BaseGroup _baseBind;

        // 내부 리스트
        private List<GameObject> rewardList = new List<GameObject>();

        private int _fishBowlId;

        [System.Serializable]
        private class BaseGroup
        {
            public Text Title;
            public GameObject RewardItemUnit;
            public GridLayoutGroup Grid;
            public Button Close;
            public Button ReceiveReward;
            public Image BlindImage;
        }

        private void Start()
        {
            // 닫기
            _baseBind.Close.onClick.AddListener(Hide);
            _baseBind.ReceiveReward.onClick.AddListener(() => StartCoroutine(ButtonFishBowlReward()));
        }

        public void OpenPopupFishBowlInfo(bool isReward, int fishbowlId = 0)
        {
            _fishBowlId = fishbowlId;
            _baseBind.BlindImage.gameObject.SetActive(true);
            // The claim button shows only when isReward is true, and the fish bowl list popup
            // opens this with false.
            _baseBind.ReceiveReward.gameObject.SetActive(isReward);
            var fishBowlDesc = GameIoc.PartnerViewModel.GetFishBowlById(fishbowlId);
            _baseBind.Title.text = BF_Singleton<BaseFrame.BF_Localization>.Instance.GetFishbowlName(fishBowlDesc.Item.Index);
            // Old clones are destroyed before new ones are added, so reopening the popup for
            // another bowl does not mix two drop lists.
            RemoveList();
            var dropData = tb_ItemDrop.Objects.Where(x => x.RewardGroupType == fishBowlDesc.Item.DropTypeMatch).ToArray();

            foreach(var item in dropData)
                AddRewardList(item);

            // The grid goes back to the same fixed local offset each time it is filled.
            _baseBind.Grid.rectTransform().localPosition = Vector3.up * 175;
            Show(null);
        }

        public override void Hide()
        {
            base.Hide();
            _baseBind.BlindImage.gameObject.SetActive(false);
        }

        private IEnumerator ButtonFishBowlReward()
        {
            var wait = GameIoc.PartnerViewModel.RequestFishBowlGift(_fishBowlId);
            yield return wait;

            if (wait.IsSuccess())
            {
                var param = FlowNavigationHelper.SpawnParam();
                // Here the response's drop lists are passed on as they are, without the empty-list
                // substitution that the list popup applies.
                param["PartnerItems"] = wait.GetResponseContext().drop_partner_invens;
                param["Items"] = wait.GetResponseContext().drop_items;
                param["Gifts"] = wait.GetResponseContext().drop_gifts;
                param["Currencies"] = wait.GetResponseContext().drop_currencies;
                Partner_PopupFishBowl.ShowPartnerBowlRewardPopup(param);
                FlowNavigationHelper.Pop(this);
            }
        }

        private void AddRewardList(tb_ItemDrop dropItem)
        {
            // Each clone copies the template unit under the grid and is activated explicitly, so
            // it shows whatever the template's own active state is.
            var clone = Instantiate(_baseBind.RewardItemUnit, Vector3.zero, Quaternion.identity, _baseBind.Grid.transform);
            clone.SetActive(true);
            clone.transform.localPosition = Vector3.zero;

            clone.GetComponent<PartnerFishBowlRewardListUnit>().SetInfo(dropItem);
            rewardList.Add(clone);
        }

        private void RemoveList()
        {
            for (int i = 0; i < rewardList.Count; i++)
            {
                Destroy(rewardList[i]);
            }
            rewardList.Clear();
        }
    }
}

/*
 * Shows a fish info popup with the player's best length, the world record holder, habitat stages
 * and rating, and offers a shortcut to the map select screen. Show reads the fish from its
 * parameters and calls SetFish, which loads the record data, and then CheckShortCut, which reads
 * that data to find a stage holding the fish. The shortcut button is enabled only when such a
 * stage exists and the player's tier meets its TierMatch. Pressing it while connected to the
 * server requests stage data and moves to the Lobby's map select page.
 */
using System;
using System.Linq;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;

namespace DorteTor
{
    public class FishInfomationViewController : PopupViewController
    {
        [SerializeField]
        Text _titleText;
        [SerializeField]
        RatingViewController _ratingVc;

        [SerializeField]
        AtlasImage _fishImage;
        [SerializeField]
        GameObject _bossFlag;
        [SerializeField]
        GameObject _predatorFlag;
        [SerializeField]
        Text _fishNameText;

        [SerializeField]
        Text _worldRecordText;
        [SerializeField]
        RawImage _worldRankerCountryImage;
        [SerializeField]
        Text _worldRankerNickNameText;
        [SerializeField]
        Text _myRecordText;

        [SerializeField]
        Text _habitatText;

        [SerializeField]
        Button _blindCloseButton;
        [SerializeField]
        Button _closeButton;
        [SerializeField]
        Button _shortCutButton;

        CollectionViewModel _collectionViewModel;
        FishWRPInfo fishWRData;

        tb_Stage tbStage;
        /// <summary>
        /// Position in the stage list of the stage found by CheckShortCut; 0 when none was found.
        /// </summary>
        int tempShortCutSelectMapListIndex = 0;

        void Start()
        {
            _blindCloseButton.onClick.AddListener(OnClickClose);
            _closeButton.onClick.AddListener(OnClickClose);
            _shortCutButton.onClick.AddListener(OnClickShortCut);
        }
        
        void OnClickClose()
        {
            FlowNavigationHelper.Pop(this);
        }

        void OnClickShortCut()
        {
            // 물고기 쇼트컷 진입. 
            if (BF_App.Instance.IsConnectServer())
            {
                var service = StageSelectService.Spawn();
                // On success the found stage index is saved for the map select screen, the stage
                // data is stored, and the Lobby opens on its SelectMap_Ui page.
                service.Request(true).OnSuccess(res =>
                {
                    BF_DataManager.Instance.shortCutSelectMapListIndex = tempShortCutSelectMapListIndex;

                    BF_DataManager.Instance.playerData.UpdateStageExtra(res);
                    Parameters parameters = FlowNavigationHelper.SpawnParam();

                    parameters["sub_page"] = ePageUi.SelectMap_Ui;

                    FlowNavigationHelper.ChangeScene(eScene.Lobby, parameters);
                });
            }
        }

        public override void Show(Parameters parameters)
        {
            base.Show(parameters);
            _collectionViewModel = GameIoc.ViewModel.GetInstance<CollectionViewModel>();

            var fish = parameters.GetValueOrDefault<tb_Fish>("fish", null, true);
            SetFish(fish);

            // Must follow SetFish, which fills the fishWRData that CheckShortCut reads.
            CheckShortCut();
        }
        void CheckShortCut()
        {
            tempShortCutSelectMapListIndex = 0;
            tbStage = null;

            var tbStageList = TableData.Instance.GetStageToList();

            // Starts at 1 to skip stage 0, as the habitat list does; setting i to Count ends the
            // outer loop after the first match.
            for (int i = 1; i < tbStageList.Count; i++)
            {
                for (int j = 0; j < tbStageList[i].FishIndex.Length; j++)
                {
                    if (fishWRData.fish_idx == tbStageList[i].FishIndex[j])
                    {
                        tbStage = tbStageList[i];
                        tempShortCutSelectMapListIndex = i;

                        i = tbStageList.Count;
                        break;
                    }
                }
            }

            var playerTier = BF_Singleton<BaseFrame.BF_DataManager>.Instance.playerData.tier;
            // No matching stage leaves the button disabled whatever the tier.
            var isOpen = tbStage != null && tbStage.TierMatch <= playerTier;
            _shortCutButton.interactable = isOpen;
        }

        void SetFish(tb_Fish fish)
        {
            _titleText.text = string.Empty;

            fishWRData = _collectionViewModel.GetFishInfoWR(fish.Index);
            
            // 플레이어 최고 기록. 미 포착이면 0
            if (0 < fishWRData.player_max_length)
            {
                _fishImage.color = Color.white;
                _myRecordText.text = string.Format("{0:F2} {1}", BF_Util.ConvertUnitFishSize(fishWRData.player_max_length), BF_Singleton<BaseFrame.BF_DataManager>.Instance.distanceUnitType);
            }
            else
            {
                _fishImage.color = Color.black;
                _myRecordText.text = string.Format("- {0}", BF_Singleton<BaseFrame.BF_DataManager>.Instance.distanceUnitType);
            }

            // 월드 레코드 유저가 없는 상태
            if (fishWRData.world_record == null)
            {                
                _worldRankerCountryImage.gameObject.SetActive(false);
                _worldRecordText.text = string.Format("- {0}", BF_Singleton<BaseFrame.BF_DataManager>.Instance.distanceUnitType);
                _worldRankerNickNameText.text = "-";
            }
            else
            {
                _worldRankerCountryImage.gameObject.SetActive(true);
                _worldRankerCountryImage.texture = BF_Singleton_MonoBehaviour<BF_App>.Instance.GetTextureIconFlag(fishWRData.world_record.lang);
                _worldRecordText.text = string.Format("{0:F2} {1}", BF_Util.ConvertUnitFishSize(fishWRData.world_record.fish_length), BF_Singleton<BaseFrame.BF_DataManager>.Instance.distanceUnitType);
                _worldRankerNickNameText.text = fishWRData.world_record.nickname;
            }

            // 스테이지 0번은 뉴비용 맵. 비워둔다.
            var query = from stage in tb_Stage.Objects.Skip(1)
                        where stage.FishIndex.Contains(fish.Index)                                                  
                        select stage.GetName();

            // Every matching stage name, joined with spaces; empty when no stage holds the fish.
            _habitatText.text = string.Join(" ", query.ToArray());

            _ratingVc.SetCheck(fish.Rarity);
            _fishNameText.text = fish.GetName();
            _bossFlag.SetActive(fish.IsBoss());
            _predatorFlag.SetActive(fish.IsPredator());
            _fishImage.spriteName = fish.Code;
        }       
    }
}

/*
 * Draws one radar slot and edits the shared radar settings the popup gave it. SetData fills in the
 * slot's name, icon, capped detection rate, default cost and ticket count, then redraws the
 * selection and ticket check. Each button changes the shared data, redraws, and then calls the
 * popup's OnBtnOk to save. Because both slots hold the same data object, any change made by one
 * slot is seen by the other.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;
using DorteTor.Data;

namespace BaseFrame
{
    public class InGame_RadarInfo : MonoBehaviour
    {
        [SerializeField]
        private Text txtRadarName;                  // 레이더 이름

        [SerializeField]
        private AtlasImage iconRadar;                  // 레이더 이미지

        [SerializeField]
        private Text txtRadarRate;                  // 탐지율

        [SerializeField]
        private AtlasImage iconDefaultCost;             // 기본비용 아이콘

        [SerializeField]
        private Text txtDefaultCost;                // 기본비용 갯수

        [SerializeField]
        private AtlasImage iconTicket;              // 티켓아이콘

        [SerializeField]
        private Text txtTicketCountInfo;                // 현재 티켓갯수/필요 티켓갯수

        [SerializeField]
        private Button btnTicket;
        [SerializeField]
        private GameObject tiketCheckMark;              // 티켓 체크표시

        [SerializeField]
        private GameObject imageRadarSelect;            // 레이더 선택 표시

        [SerializeField]
        private Button btnUse;                          // 사용 버튼

        [SerializeField]
        private Button btnUnuse;                        // 미사용 버튼

        [SerializeField]
        private Text txtFailCount;                      // 레이더 실패 횟수 테스트를 위해 만든 용

        private InGame_PopupRadar inGame_PopupRadar;

        private BF_Enum.eRadarType radarType;
        
        /// <summary>
        /// Same instance as the popup's working copy, not a private copy.
        /// </summary>
        private PredatorRadarData tempPredatorRadarData;
        private tb_PredationInfo tbPredationInfo;

        /// <summary>
        /// _radarType is the slot index from the popup and is cast straight to eRadarType, so slot
        /// 0 is radar type 0 and slot 1 is radar type 1.
        /// </summary>
        public void SetData(InGame_PopupRadar _inGame_PopupRadar, int _radarType, PredatorRadarData _tempPredatorRadarData)
        {
            inGame_PopupRadar = _inGame_PopupRadar;
            radarType = (BF_Enum.eRadarType)_radarType;
            tempPredatorRadarData = _tempPredatorRadarData;

            // The text key and sprite name are built from the radar type number, e.g. type 1 gives
            // "InGame_Rader_Name_1" and "radar_1".
            txtRadarName.text = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("InGame_Rader_Name_{0}", (int)radarType), eTextCategory.InGame);
            iconRadar.spriteName = string.Format("radar_{0}", (int)radarType);

            tbPredationInfo = TableData.Instance.GetPredationInfo(tempPredatorRadarData.stageIndex, (int)radarType);
            
            var failCount = tempPredatorRadarData.failCount[(int)radarType];
            
            var currentRadarRate = BF_Singleton<BF_DataManager>.Instance.playerData.GetRadarRate(tempPredatorRadarData.stageIndex, (int)radarType);


            //한계 값 넘어갈 시 자동 체크
            if (tbPredationInfo.MaxRate < currentRadarRate)
                currentRadarRate = tbPredationInfo.MaxRate;


            var msg = BF_Singleton<BF_Localization>.Instance.GetText("InGame_Rader_Detection", eTextCategory.InGame);
            // The shown rate is capped at the table's MaxRate, e.g. a rate of 120 against a
            // MaxRate of 100 shows 100.
            txtRadarRate.text = string.Format(msg, currentRadarRate);            

            // 레이더 기본 비용
            iconDefaultCost.spriteName = DorteTor.ResourceHelper.ItemSpriteName(tbPredationInfo.CostIndex);
            txtDefaultCost.text = string.Format("x{0}", tbPredationInfo.CostCount);

            // 현재 가지고 있는 기본 비용
            bool isLackCost = !GameIoc.PlayerViewModel.CompareConsumeItemCount(tbPredationInfo.CostIndex, tbPredationInfo.CostCount);
            // This only colours the cost red; whether the cost can actually be paid is checked
            // again in CheckLackDefaultCost and in the popup's OnBtnOk.
            txtDefaultCost.color = isLackCost ? Color.red : Color.white;


            // 레이더 정확도를 올려줄 티켓
            iconTicket.spriteName = DorteTor.ResourceHelper.ItemSpriteName(tbPredationInfo.TicketIndex);

            // 현재 가지고 있는 티켓 갯수            
            int myTicketCount = GameIoc.InventoryViewModel.GetStackItemCount(tbPredationInfo.TicketIndex);                        
            bool isLackTicket = (myTicketCount < tbPredationInfo.TicketCount);

            var colorText = isLackTicket ? "#FF0000" : "#FFFFFF";
            var color = string.Format("<color={0}>", colorText);

            // Rich text colours only the owned count, e.g. owning 2 of 3 needed tickets gives
            // "<color=#FF0000>2</color>/3".
            txtTicketCountInfo.text = string.Format("{0}{1}</color>/{2}", color, myTicketCount, tbPredationInfo.TicketCount);

            // 티켓이 부족할 경우 티켓 선택 안됨.
            btnTicket.gameObject.SetActive(!isLackTicket);

            // A player without enough tickets has the ticket choice reset to Default in the shared
            // data. The reset is not saved until some later save runs.
            if (isLackTicket)
            {
                tempPredatorRadarData.radarCostType[(int)radarType] = BF_Enum.eRadarCostType.Default;
            }


            // #### 테스트를 위해 만든 실패 횟수
            txtFailCount.text = failCount.ToString();

            // 셋팅창 띄우자마자 기존 레이더 설정에 따라 다시 그림
            SetRadarType();
            SetCheckTicket();
        }

        public void SetRadarType()
        {
            // A slot counts as selected only while the radar is active and the stored type is this
            // slot's type, so at most one slot shows as selected.
            var isSelected = ((tempPredatorRadarData.active) && (radarType == tempPredatorRadarData.radarType));

            btnUse.gameObject.SetActive(!isSelected);
            btnUnuse.gameObject.SetActive(isSelected);
            imageRadarSelect.SetActive(isSelected);
        }

        private void SetCheckTicket()
        {
            var isCheck = (tempPredatorRadarData.radarCostType[(int)radarType] == BF_Enum.eRadarCostType.Ticket);
            tiketCheckMark.SetActive(isCheck);
        }

        // ##################################################################################################################
        // UI 셋팅
        public void OnBtnCheckTicket()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // Flips between Ticket and Default; any other value becomes Ticket.
            tempPredatorRadarData.radarCostType[(int)radarType] = tempPredatorRadarData.radarCostType[(int)radarType] == BF_Enum.eRadarCostType.Ticket ? BF_Enum.eRadarCostType.Default : BF_Enum.eRadarCostType.Ticket;
            
            SetCheckTicket();
            // The save checks the cost of the currently selected radar, which may be the other
            // slot.
            SaveSetting();
        }

        public void OnBtnUse()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            //기본 비용 사용시 가지고 있는 비용체크
            if (!CheckLackDefaultCost())
            {
                // Sets the shared active flag and type, then redraws every slot through the popup
                // so the previously selected slot shows Use again.
                tempPredatorRadarData.active = true;
                tempPredatorRadarData.radarType = radarType;

                inGame_PopupRadar.SetRadarType();
                SaveSetting();
            }            
        }

        public void BtnUnuse()
        {
            BF_Singleton<BF_Sound>.Instance.PlayUiButtonSound();

            // Only this slot is redrawn, because the other slot cannot be selected while this one
            // is.
            tempPredatorRadarData.active = false;

            SetRadarType();
            SaveSetting();
        }

        private void SaveSetting()
        {
            inGame_PopupRadar.OnBtnOk();
        }

        // 기본 비용 낼시 가지고 있는 비용 체크
        private bool CheckLackDefaultCost()
        {
            bool islack = false;

            // Only a Default cost is checked against owned items; a Ticket cost skips this check,
            // since the ticket button is hidden when tickets are short.
            if((tempPredatorRadarData.radarCostType[(int)radarType] == BF_Enum.eRadarCostType.Default) &&
                !DorteTor.GameIoc.PlayerViewModel.CompareConsumeItemCount(tbPredationInfo.CostIndex, tbPredationInfo.CostCount))
            {
                // Shows the localized shortage message and returns true, which makes OnBtnUse
                // leave the settings unchanged.
                var msg = string.Format(BF_Singleton<BF_Localization>.Instance.GetText("Common_Lack", eTextCategory.Common), BF_Singleton_MonoBehaviour<BF_App>.Instance.GetConsumeItemName(tbPredationInfo.CostIndex));

                BF_PopupManager.Open(ePopupType.ButtonType1, msg, string.Empty, null, false);
                islack = true;
            }

            return islack;
            

        }
    }
}

/*
 * Holds the table row of the fish currently being fought, plus the stage's fish and predator lists
 * and values received from the server. GetTotalFishAbility combines the row's base ability with
 * the angry stacks and the active event bonus that FishEventData supplies, and FishEventData in
 * turn reads this class for its group index and ability totals.
 */
using UnityEngine;
using System.Collections.Generic;
using BaseFrame;
using DorteTor.Data;

public class FishData
{
    public bool isPredator;
    private tb_FishEx tbFish;
    private tb_FishEx tbPredatorFish;
    List<int> bitableFishList;
    private int[] stageFishList;
    private List<int> stagePredatorFishList;

    public int serverBait_FishIndex;
    public int serverBitingFishIndex;
    public float serverBitingFishSize;
    public int serverBitingFishExp;
    public int serverBitingFishCoin;
    public bool serverIsReservePredator;

    public int remainFishHp;

    public bool IsReservePredator;

    public FishData()
    {
        bitableFishList = new List<int>();
        stagePredatorFishList = new List<int>();
    }

    public void SetTbFish(int _fishIndex)
    {
        tbFish = TableData.Instance.GetFish(_fishIndex);
    }

    public tb_FishEx GetTbFish()
    {
        return tbFish;
    }

    /// <summary>
    /// Stores the predator row separately; ApplyPredatorFishData makes it the current fish by
    /// assigning the same reference.
    /// </summary>
    public void SetPredatorFish(int _fishIndex)
    {
        tbPredatorFish = TableData.Instance.GetFish(_fishIndex);
    }

    public tb_FishEx GetPredatorFish()
    {
        return tbPredatorFish;
    }

    public void ApplyPredatorFishData()
    {
        tbFish = tbPredatorFish;
    }

    public void SetBrakeValue(eBrakeResult _result = eBrakeResult.Miss)
    {
    }

    public void SetStageFishList(int[] _stageFishList)
    {
        stageFishList = _stageFishList;
    }

    // 스테이지 예측 상어들 리스트 셋팅
    public void SetStagePredatorFishList()
    {
        stagePredatorFishList.Clear();
        for (int i = 0; i < stageFishList.Length; i++)
        {
            if (TableData.Instance.GetFish(stageFishList[i]).IsPredator())
                stagePredatorFishList.Add(stageFishList[i]);
        }
    }

    // 현재 물고기의 에빌리티 총합
    public float GetTotalFishAbility(BF_Enum.eFishAbilityType _eFishAbilityType)
    {
        float totalAbility = 0.0f;
        // Indexes the row's Ability array by the enum's numeric value; MoveSpeed alone is stored
        // ×100 and scaled down.
        float abilityValue = tbFish.Ability[(int)_eFishAbilityType];

        if (_eFishAbilityType == BF_Enum.eFishAbilityType.MoveSpeed)
            abilityValue = abilityValue / 100;

        float _fishAngryAbility = 0.0f;

        // Example: base 0.5, two angry stacks at 0.1 give 0.5 × 1.1 × 1.1 = 0.605. An event bonus
        // of 0.2 then makes 0.726.
        for (int i = 0; i < BF_DataManager.Instance.fishEventData.angryStackCount; i++)
        {
            _fishAngryAbility = BF_DataManager.Instance.fishEventData.GetFishEventAngryAbility(_eFishAbilityType);
            abilityValue *= (1 + _fishAngryAbility);
        }

        float _eventAbility = BF_DataManager.Instance.fishEventData.GetFishEventAbility(_eFishAbilityType);

        totalAbility = abilityValue * (1 + _eventAbility);

        return totalAbility;
    }

    public int GetFishGroupEventIndex()
    {
        return tbFish.GroupEventType;
    }
}

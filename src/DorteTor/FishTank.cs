/*
 * Declares plain data holders for fish tanks, owned fish and fish sale proceeds, with no behavior
 * beyond constructors.
 */
using BaseFrame;
using System;
using UnityEngine;
using DorteTor.Data;

namespace DorteTor
{
    public class FishTankInfo
    {
        public int index;
        public bool isOpen;
        public bool isRepresent;
        public int slotExtendCount;
        public int maxSlotCount;
        public int nowFishCount;

        /// <summary>
        /// Fish indexes placed in the tank; nothing here ties its length to maxSlotCount.
        /// </summary>
        public int[] setFishIndex;
    }

    public class HaveFishInfo
    {
        public int id;
        public int catchedMapId;
        public int catchedStageId;
        public int fishIndex;
        public float size;
        public int defaultCoin;
        public int maxGrowthCoin;
        public int addBuffCoin;
        public DateTime catchedTime;
        public DateTime startGrowthTime;
        public DateTime maxGrowthTime;
        public int fishTankIndex;
        public bool isBoss;
        public bool isLock;
        public bool isSelectedFishTankSlot;
        public eFishTankSlotType fishTankSlotType;

        /// <summary>
        /// Only the fish index, size and default coin are set, and the slot type is set to Fish.
        /// Every other field keeps its default, such as 0, false or DateTime.MinValue.
        /// </summary>
        public HaveFishInfo(int fishIndex,float size,int coin)
        {
            this.fishIndex = fishIndex;
            this.size = size;
            defaultCoin = coin;
            fishTankSlotType = eFishTankSlotType.Fish; 
        }
    }


    public struct FishSaleProceeds
    {
        public int CurrencyIndex;
        public int CurrencyAmount;

        /// <summary>
        /// Pairs a currency index with an amount.
        /// </summary>
        public FishSaleProceeds(int index, int amount)
        {
            CurrencyIndex = index;
            CurrencyAmount = amount;
        }
    }   
}

/*
 * Holds the player's master cup entries and the ranking list shown for one ranking type. Each list
 * is filled by its Add call and emptied by its Clear call. CheckGetRankingList tells the caller
 * whether a ranking request is needed: a repeat of the last type, with rankings already held, is
 * served from the list.
 */
using DorteTor;
using System.Collections.Generic;
using UnityEngine;
using System;
using DorteTor.Data;

namespace BaseFrame
{
    public class MasterCupData
    {
        List<MasterCupInfo> masterCupInfoList;
        List<MasterCupRankingInfo> masterCupRankinglist;

        /// <summary>
        /// Ranking type asked for last; it is -1 until the first CheckGetRankingList call, so that
        /// call returns true.
        /// </summary>
        private int nowRankingType = -1;

        public MasterCupData()
        {
            masterCupInfoList = new List<MasterCupInfo>();
            masterCupRankinglist = new List<MasterCupRankingInfo>();
        }

        public void AddMasterCup(long _uID, int _status, int _type, long _remainTime, int _fishIndex, float _fishSize, float _fishDragDistance, int _playerRank, int _totalPlayerCount)
        {
            MasterCupInfo addMasterCupInfo = new MasterCupInfo();

            addMasterCupInfo.uID = _uID;
            addMasterCupInfo.status = _status;
            addMasterCupInfo.type = _type;
            addMasterCupInfo.remainTime = _remainTime;
            addMasterCupInfo.playerFishIndex = _fishIndex;
            addMasterCupInfo.playerFishSize = _fishSize;
            addMasterCupInfo.playerFishDragDistance = _fishDragDistance;
            addMasterCupInfo.playerRank = _playerRank;
            addMasterCupInfo.totalPlayerCount = _totalPlayerCount;

            masterCupInfoList.Add(addMasterCupInfo);
        }

        public void ClearMasterCupList()
        {
            masterCupInfoList.Clear();
        }

        public void AddMasterCupRanking(int _rank, int _totalPlayerCount, string _playerNickName, string _playerPhotoUrl, string _playerFlag, int _playerLevel, float _fishSize, float _fishDragDistance)
        {
            MasterCupRankingInfo addMasterCupRanking = new MasterCupRankingInfo();

            addMasterCupRanking.rank = _rank;
            addMasterCupRanking.totalPlayerCount = _totalPlayerCount;
            addMasterCupRanking.playerNickName = _playerNickName;
            addMasterCupRanking.playerPhotoUrl = _playerPhotoUrl;
            addMasterCupRanking.playerFlag = _playerFlag;
            addMasterCupRanking.playerLevel = _playerLevel;
            addMasterCupRanking.fishSize = _fishSize;
            addMasterCupRanking.fishDragDistance = _fishDragDistance;

            masterCupRankinglist.Add(addMasterCupRanking);
        }

        public List<MasterCupRankingInfo> GetMasterCupRankingList()
        {
            return this.masterCupRankinglist;
        }

        public void ClearMasterCupRankingList()
        {
            masterCupRankinglist.Clear();
        }

        /// <summary>
        /// The same type with a non-empty list returns false, and the same type with an empty list
        /// returns true. A new type is remembered and returns true without clearing the list. For
        /// example, type 2, then 2 after rankings were added, then 3 gives true, false, true.
        /// </summary>
        public bool CheckGetRankingList(int _rankingType)
        {
            if(nowRankingType == _rankingType)
            {
                if ( 0 < masterCupRankinglist.Count )
                {
                    return false;
                }
            }
            else
            {
                nowRankingType = _rankingType;
            }

            return true;
        }
    }

    public class MasterCupInfo
    {
        public long uID;

        public int status;
        public int type;

        /// <summary>
        /// startTime, endTime, limitPlayerLevel and playerRecord_fishDamage are not set by
        /// AddMasterCup and keep their default values there.
        /// </summary>
        public DateTime startTime;
        public DateTime endTime;
        public int limitPlayerLevel;
        /// <summary>
        /// Stored exactly as passed to AddMasterCup, with no unit conversion.
        /// </summary>
        public long remainTime;        

        public int playerFishIndex;
        public float playerFishSize;
        public float playerFishDragDistance;
        public int playerRecord_fishDamage;
        public int playerRank;

        public int totalPlayerCount;
    }
}

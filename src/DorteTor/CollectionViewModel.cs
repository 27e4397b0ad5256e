/*
 * Caches the player's fish records and collection achievements from the server and answers queries
 * against them. RequestCollectionInfo replaces both lists wholesale, and RequestAchievementReward
 * swaps in the single updated achievement. The query methods search the cached lists by index, so
 * they find nothing until a response has arrived.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service;
using DorteTor.Service.Param;
using System.Globalization;
using System.Threading;

namespace DorteTor
{
    public class CollectionViewModel
    {
        private readonly List<FishWRPInfo> _fishWorldRecordList;
        private readonly List<FishCollection> _achievementList;

        public CollectionViewModel()
        {
            _fishWorldRecordList = new List<FishWRPInfo>();
            _achievementList = new List<FishCollection>();

            // Sets the culture of the thread that constructs this object, which affects
            // culture-sensitive formatting and parsing done later on that thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ko-KR");
        }

        /// <summary>
        /// 플레이어가 해당 생선을 잡은 적이 있는지 없는지
        /// </summary>
        public bool HasFish(int fishIndex)
        {
            // A record alone is not enough; the fish counts as caught only when player_max_length
            // is positive.
            return _fishWorldRecordList.Find(x => (x.fish_idx == fishIndex) && (x.player_max_length > 0)) != null;
        }

        public FishWRPInfo GetFishInfoWR(int fishIndex)
        {
            return _fishWorldRecordList.Find(x => x.fish_idx == fishIndex);
        }

        /// <summary>
        /// 해당 Index의 업적 보상을 받을 수 있는지 여부
        /// </summary>
        public bool IsReceivableCollectionReward(int collectionIndex)
        {
            FishCollection collection = _achievementList.Find(x => x.index == collectionIndex);
            // Receivable means complete but not yet rewarded; an unknown index gives false.
            return (collection != null) && collection.complete && (false == collection.rewarded);
        }

        /// <summary>
        /// 해당 Index의 업적 보상을 받은 적이 있는지 여부
        /// </summary>
        public bool IsReceiveCompleteAchievementReward(int collectionIndex)
        {
            FishCollection collection = _achievementList.Find(x => x.index == collectionIndex);
            return (collection != null) && collection.rewarded;
        }

        /// <summary>
        /// 서버에 등록된 수집 업적 완료 기록
        /// </summary>
        public String GetCollectionCompletedTime(int collectionIndex)
        {
            FishCollection collection = _achievementList.Find(x => x.index == collectionIndex);
            // Entries that are completed or rewarded return their date; unknown or unfinished ones
            // return the placeholder text.
            return ((collection != null) && (collection.rewarded || collection.complete))
                     ? collection.GetCompletedDate() : "----/--/--";
        }

        /// <summary>
        /// 낚시도감 정보요청.
        /// 서버연결이 끊어졌을시 처리는 WaitForResponse 에서 처리한다.
        /// </summary>
        public WaitForResponse RequestCollectionInfo()
        {
            CollectionInfoService collectionInfoService = CollectionInfoService.Spawn();

            return collectionInfoService.Request(true).
            OnSuccess((CollectionInfoService.ResponseContext res) =>
            {
                // Clear plus AddRange keeps the same readonly list instances and drops any entries
                // that are missing from the new response.
                _fishWorldRecordList.Clear();
                _fishWorldRecordList.AddRange(res.fish_wrps);
                
                _achievementList.Clear();
                _achievementList.AddRange(res.collections);
            });
        }

        /// <summary>
        ///  업적 완료 보상 정보 요청.
        /// </summary>
        public WaitForResponse<CollectionRewardService, CollectionRewardService.ResponseContext> RequestAchievementReward(int collectionIndex)
        {
            CollectionRewardService collectionRewardService = CollectionRewardService.Spawn();
            CollectionRewardService.RequestContext context = collectionRewardService.Context;
            context.collection_idx = collectionIndex;

            return collectionRewardService.Request(true).
            OnSuccess((CollectionRewardService.ResponseContext res) =>
            {
                FishCollection collectionData = _achievementList.Find(x => x.index == collectionIndex);
                if (collectionData != null)
                {
                    // Replaces the entry in place to keep the list order. Example: for [A, B, C]
                    // with B updated, Insert at 1 gives [A, B', B, C] and Remove gives [A, B', C].
                    // An unknown index appends the response entry at the end.
                    int changeOrder = _achievementList.IndexOf(collectionData);
                    _achievementList.Insert(changeOrder, res.collection);
                    _achievementList.Remove(collectionData);
                }
                else
                {
                    _achievementList.Add(res.collection);
                }
            });
        }
    }
}

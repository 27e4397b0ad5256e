/*
 * Keeps the client-side state for partner fishing: one stage entry per stage from the fishing
 * table and one fighting entry per biting, rebuilt from the server by RequestFishing and then
 * changed by casting, completing and collecting results. Each request spawns a service, fills its
 * context and applies the response only in OnSuccess, so a failed request leaves the lists as they
 * were. A stage's Notice turns true when it has a finished biting, either at once on rebuild or
 * later through per-biting timers kept in a dictionary. One local push is re-registered for the
 * latest end time of the running bitings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using DorteTor.Data;
using DorteTor.Service;
using DorteTor.Service.Param;
using UniRx;
using UnityEngine;

namespace DorteTor
{
    public class PartnerFishingViewModel
    {
        private readonly List<PartnerFishingStageDesc> _fishingStageList;
        private readonly List<PartnerFishingFightingDesc> _fightingDescList;
        /// <summary>
        /// Live countdown subscription for each biting still in Fighting state, keyed by the desc
        /// instance itself, so lookups rely on reference identity; disposing an entry stops its
        /// timer before it fires.
        /// </summary>
        private readonly Dictionary<PartnerFishingFightingDesc, IDisposable> _timerDisposables = new Dictionary<PartnerFishingFightingDesc, IDisposable>(10);

        public PartnerFishingViewModel()
        {
            this._fishingStageList = new List<PartnerFishingStageDesc>();
            this._fightingDescList = new List<PartnerFishingFightingDesc>();
        }

        /// <summary>
        /// Fetches every biting of the player and rebuilds both lists from the response.
        /// </summary>
        public WaitForResponse RequestFishing()
        {
            var req = PartnerReadBitingService.Spawn();
            return req.Request()
                .OnSuccess(res =>
                {
                    this.UpdateFishing(res.biting_info);
                });
        }

        /// <summary>
        /// Clears and refills both lists, so a desc a caller still holds from before is no longer
        /// part of this view model afterwards.
        /// </summary>
        private void UpdateFishing(List<PartnerBitingInfo> allBitings)
        {
            this._fishingStageList.Clear();
            this._fightingDescList.Clear();

            // Groups the fishing table rows by stage and keeps the last row of each group, so a
            // stage listed in rows A then B takes its hook multiple from B; the result has one
            // entry per distinct stage.
            var placeList = tb_PartnerFishing.Objects.GroupBy(x => x.StageIndex).Select(Enumerable.Last);
            // The push is dropped first, so when no biting is still running none stays scheduled.
            BaseFrame.PlatformService.Adbrix.UnregisterLocalPush((int)PushNoticeType.Partner_Fishing);
            var pushRemainTime = 0;
            // Select is lazy: this lambda, and with it the pushRemainTime update, only runs when
            // AddRange below enumerates it, which has to happen before the check that reads
            // pushRemainTime.
            var fightDescList = allBitings.Select(bitingInfo =>
            {
                var diff = bitingInfo.GetEndTime() - DateTime.Now;
                // A biting counts as ended when its end time has passed or when the server flag is
                // set; the flag is how an immediately completed biting becomes a Result on the
                // next rebuild even if its time has not run out.
                var isEnd = (diff.TotalSeconds < 0) || bitingInfo.timepassing;
                // Keeps the largest whole-second wait among running bitings: with bitings ending
                // in 40 s and 125 s, pushRemainTime ends at 125, so the push fires when the last
                // one finishes.
                if (isEnd == false && pushRemainTime < (int)diff.TotalSeconds)
                {
                    pushRemainTime = (int)diff.TotalSeconds;
                }

                return new PartnerFishingFightingDesc
                {
                    StageIndex = bitingInfo.stage_idx,
                    BitingInfo = bitingInfo,
                    State = isEnd ? PartnerFishingFightingState.Result : PartnerFishingFightingState.Fighting,
                };
            });
            this._fightingDescList.AddRange(fightDescList);

            // Zero means no biting is still running, and then no push is registered.
            if (0 < pushRemainTime)
            {
                var body = BF_Singleton<BF_Localization>.Instance.GetText("Push_PartnerFishing_End", eTextCategory.Push);
                BaseFrame.PlatformService.Adbrix.RegisterLocalPush(body, pushRemainTime, (int)PushNoticeType.Partner_Fishing);
            }

            var stageDescList = placeList.Select(place =>
            {
                // The base hook cost comes from the stage row, while the multiple comes from the
                // fishing table row chosen above.
                var stage = tb_Stage.Manager.GetItemByIndex(place.StageIndex);
                return new PartnerFishingStageDesc
                {
                    Stage = stage,
                    CostHook = stage.CostHook,
                    HookMaxMultiple = place.MaxHookMultiple,
                };
            });
            this._fishingStageList.AddRange(stageDescList);

            // Runs after both lists are filled, since it derives the notices and restarts the
            // timers from them.
            this.UpdateStageNotice();
        }

        public PartnerFishingStageDesc[] GetFishingStages()
        {
            return this._fishingStageList.ToArray();
        }

        public PartnerFishingStageDesc GetFishingStage(int stageIndex)
        {
            // List.Find returns null when no stage entry has that index, which includes any call
            // before the first RequestFishing succeeds.
            return this._fishingStageList.Find(x => x.Stage.Index == stageIndex);
        }

        /// <summary>
        /// -1 means all stages and any other value filters by stage index; both paths return a new
        /// array, so callers can't change the list through it.
        /// </summary>
        public PartnerFishingFightingDesc[] GetFightingList(int stageIndex = -1)
        {
            if (stageIndex == -1) return this._fightingDescList.ToArray();
            return this._fightingDescList.Where(x => x.StageIndex == stageIndex).ToArray();
        }

        public int GetFightingCount(int stageIndex)
        {
            return this._fightingDescList.Count(y => y.StageIndex == stageIndex && (y.State == PartnerFishingFightingState.Fighting || y.State == PartnerFishingFightingState.Result));
        }

        public int GetUsedRodAmount()
        {
            // Counts every entry whatever its state, so a finished biting whose result has not
            // been collected still counts.
            return this._fightingDescList.Count;
        }

        public PartnerFishingFightingDesc GetFightingDesc(int bitingIndex)
        {
            // Matches on the server's biting index, not the stage; null when nothing matches.
            return this._fightingDescList.Find(x => x.BitingInfo.idx == bitingIndex);
        }

        public WaitForResponse<PartnerFishingCastingService, PartnerFishingCastingService.ResponseContext> RequestFishingCasting(int stageIndex, int partnerIndex, int hookMultiple)
        {
            var req = PartnerFishingCastingService.Spawn();
            var dest = req.Context;
            dest.stage_idx = stageIndex;
            dest.partner_idx = partnerIndex;
            dest.hook_multiple = hookMultiple;

            var resultReq = req.Request()
                .OnSuccess(res =>
                {
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);

                    var newFighting = new PartnerFishingFightingDesc
                    {
                        StageIndex = stageIndex,
                        BitingInfo = res.biting_info,
                        State = PartnerFishingFightingState.Fighting
                    };
                    // The new entry is added before the push is recalculated, so it takes part in
                    // the search for the latest end time below.
                    this._fightingDescList.Add(newFighting);
                    this.RegisterFightingTimer(newFighting);

                    BaseFrame.PlatformService.Adbrix.UnregisterLocalPush((int)PushNoticeType.Partner_Fishing);
                    var noticeBiting = res.biting_info;
                    // Starting from the new biting, walks all Fighting entries, the new one
                    // included, and keeps the one ending last; bitings ending in 5 and 20 minutes
                    // plus a new one ending in 12 minutes leave the 20-minute one for the push.
                    var prevFighting = this.GetFightingList().Where(x => x.State == PartnerFishingFightingState.Fighting);
                    foreach (var fighting in prevFighting)
                    {
                        if (noticeBiting.GetEndTime() < fighting.BitingInfo.GetEndTime())
                        {
                            noticeBiting = fighting.BitingInfo;
                        }
                    }
                    var diff = noticeBiting.GetEndTime() - DateTime.Now;
                    var body = BF_Singleton<BF_Localization>.Instance.GetText("Push_PartnerFishing_End", eTextCategory.Push);
                    BaseFrame.PlatformService.Adbrix.RegisterLocalPush(body, (int)diff.TotalSeconds, (int)PushNoticeType.Partner_Fishing);

                    BaseFrame.PlatformService.Facebook.LogEvent(eFacebookEventType.Partner, eFacebookEventParam.Partner_Fishing, 0);
                });
            return resultReq;
        }

        public WaitForResponse<PartnerFishingResultService, PartnerFishingResultService.ResponseContext> RequestFishingResult(PartnerFishingFightingDesc fightingDesc)
        {
            var req = PartnerFishingResultService.Spawn();
            var dest = req.Context;
            dest.idx = fightingDesc.BitingInfo.idx;

            return req.Request()
                .OnSuccess(res =>
                {
                    // Removed by reference, so the caller has to pass the same instance held in
                    // the list; its timer is dropped because UpdateStageNotice disposes every
                    // timer and re-registers only the remaining Fighting entries.
                    this._fightingDescList.Remove(fightingDesc);
                    this.UpdateStageNotice();
                });
        }

        public WaitForResponse RequestFishingImmediateComplete(PartnerFishingFightingDesc fighting, int costType)
        {
            var req = PartnerFishingEndService.Spawn();
            var dest = req.Context;
            dest.idx = fighting.BitingInfo.idx;
            dest.cost_check = costType;
            return req.Request()
                .OnSuccess(res =>
                {
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                    // The local state stays Fighting and only the flag changes; the next rebuild
                    // reads the flag as ended and turns the entry into a Result.
                    fighting.BitingInfo.timepassing = true;
                    var stageDesc = this.GetFishingStage(fighting.StageIndex);
                    // Raises the stage notice at once, and the timer is then cancelled so it can't
                    // fire later for this biting.
                    stageDesc.Notice.Value = true;
                    this.UnregisterFightingTimer(fighting);
                });
        }

        public WaitForResponse RequestFishingPut(int uid)
        {
            var req = PartnerFishingPutService.Spawn();
            var dest = req.Context;
            dest.idx = uid;
            return req.Request()
                .OnSuccess(res =>
                {
                    // Hands the reward parts of the response to the player, inventory and partner
                    // view models; the fighting list is not touched here.
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                    GameIoc.InventoryViewModel.UpdateItems(res.drop_items);
                    GameIoc.PartnerViewModel.AddItems(res.drop_partner_invens);
                    GameIoc.PartnerViewModel.ReplacePartner(res.partner_status);

                    // The caught fish goes to the fish tank view model, fetched from the view
                    // model container on each call.
                    var fishTankViewModel = GameIoc.ViewModel.GetInstance<FishTankViewModel>();
                    var fish = res.fish;
                    fishTankViewModel.AddHaveFish(fish);
                });
        }

        public WaitForResponse<PartnerSellCaughtFishService, PartnerSellCaughtFishService.ResponseContext> RequestFishingSell(int uid)
        {
            var req = PartnerSellCaughtFishService.Spawn();
            var dest = req.Context;
            dest.idx = uid;

            return req.Request()
                .OnSuccess(res =>
                {
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                    GameIoc.InventoryViewModel.UpdateItems(res.drop_items);
                    GameIoc.PartnerViewModel.AddItems(res.drop_partner_invens);
                    GameIoc.PartnerViewModel.ReplacePartner(res.partner_status);
                });
        }

        public WaitForResponse RequestFishingAddBowl(int uid, int partnerIndex, int fishbowlId)
        {
            var req = PartnerFishBowlAddService.Spawn();
            var dest = req.Context;
            dest.idx = uid;
            dest.partner_idx = partnerIndex;
            dest.fishbowl_id = fishbowlId;
            return req.Request()
                .OnSuccess(res =>
                {
                    GameIoc.PlayerViewModel.UpdatePlayer(res.player);
                    GameIoc.InventoryViewModel.UpdateItems(res.drop_items);
                    GameIoc.PartnerViewModel.AddItems(res.drop_partner_invens);
                    GameIoc.PartnerViewModel.ReplaceFishbowl(res.user_fishbowl);
                    GameIoc.PartnerViewModel.ReplacePartner(res.partner_status);
                });
        }

        private void UpdateStageNotice()
        {
            foreach (var stageDesc in this._fishingStageList)
            {
                // A stage's notice is true exactly when it has at least one Result entry; stages
                // without one are reset to false.
                var resultCount = this._fightingDescList.Count(x => x.StageIndex == stageDesc.Stage.Index && x.State == PartnerFishingFightingState.Result);
                stageDesc.Notice.Value = resultCount > 0;
            }

            this.RegisterFightingNotice();
        }

        private void RegisterFightingNotice()
        {
            // Every existing timer is disposed and the dictionary cleared first, so the Add calls
            // below start from an empty dictionary and removed entries lose their timers.
            this._timerDisposables.ForEach(x => x.Value.Dispose());
            this._timerDisposables.Clear();

            var fightings = this.GetFightingList().Where(x => x.State == PartnerFishingFightingState.Fighting);
            foreach (var fighting in fightings)
            {
                this.RegisterFightingTimer(fighting);
            }
        }

        private void RegisterFightingTimer(PartnerFishingFightingDesc fighting)
        {
            // The delay is the remaining time to the biting's end, measured against local
            // DateTime.Now.
            var diff = fighting.BitingInfo.GetEndTime() - DateTime.Now;
            // The stage entry is looked up once and captured by the callback, so the timer flags
            // the stage entry that existed when it was registered.
            var stageDesc = this.GetFishingStage(fighting.StageIndex);
            this._timerDisposables.Add(fighting, Observable.Timer(diff).Subscribe(_ =>
            {
                // When the timer fires it raises the stage notice and removes its own entry from
                // the dictionary.
                stageDesc.Notice.Value = true;
                this.UnregisterFightingTimer(fighting);
            }));
        }

        private void UnregisterFightingTimer(PartnerFishingFightingDesc fighting)
        {
            // Absent keys are ignored, so calling this for a biting whose timer already fired or
            // was cleared does nothing.
            if (this._timerDisposables.ContainsKey(fighting) == false)
                return;

            this._timerDisposables[fighting].Dispose();
            this._timerDisposables.Remove(fighting);
        }
    }
}

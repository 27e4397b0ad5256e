/*
 * Wraps the FlowNavigation singleton with enum-typed helpers for scenes, pages, custom pages,
 * popups and system views. The static constructor runs before any member of this class is used and
 * wires FlowNavigation's spawn, foreground and despawn hooks to the UI pool and the UI manager.
 * ChangeScene and the non-generic push methods first run PrepareRequest, which waits on a server
 * request for a few named screens before pushing. The generic push methods skip that step and
 * return the view synchronously. Parameters objects are borrowed from and returned to a shared
 * pool.
 */
using BaseFrame;
using DorteTor.Service;
using RSG;
using System;
using UnityEngine;

namespace DorteTor
{
    public static class FlowNavigationHelper
    {
        /// <summary>
        /// The hooks are assigned here so they are in place before the first navigation call made
        /// through this class.
        /// </summary>
        static FlowNavigationHelper()
        {
            FlowNavigation.Instance.OnUiSpawn = name =>
            {
                // Spawns the named prefab from the UI pool and takes its ViewController. That
                // instance is returned even if the UI manager update below throws.
                ViewController vc = BF_PoolManager.Instance.SpawnUi(BF_PoolManager.ePoolMgrCategory.Ui, name, true)
                    .GetComponent<ViewController>();
                try
                {
                    // Enum.Parse throws when the name is not an ePageUi member, such as a popup
                    // name, and any exception lands in the catch. As a result, page names hide the
                    // top bar back text and other names show it.
                    BF_UiManager.Instance.PostChangeUI((ePageUi)Enum.Parse(typeof(ePageUi), name), null);
                    BF_UiManager.Instance.topInfo.SetVisibleBackText(false);
                }
                catch (Exception)
                {
                    BF_UiManager.Instance.topInfo.SetVisibleBackText(true);
                }
                return vc;
            };

            // Uses the same page-name check as the spawn hook, without spawning anything.
            FlowNavigation.Instance.OnForegroundUi = name =>
            {
                try
                {
                    BF_UiManager.Instance.PostChangeUI((ePageUi)Enum.Parse(typeof(ePageUi), name), null);
                    BF_UiManager.Instance.topInfo.SetVisibleBackText(false);
                }
                catch (Exception)
                {
                    BF_UiManager.Instance.topInfo.SetVisibleBackText(true);
                }
            };

            FlowNavigation.Instance.OnUiDespawn = (inst) =>
            {
                // Returns the instance to the UI pool with a 0 second delay.
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Ui, inst, 0f);
            };
        }


        public static void ChangeScene(eScene scene, Parameters parameters = null)
        {
            // The scene change is built only after PrepareRequest resolves; a rejected promise
            // skips it.
            PrepareRequest(scene.ToString()).Then(() =>
            {
                var configBuilder = new FlowNavigationConfiguration.Builder();
                configBuilder.SetName(scene.ToString());
                configBuilder.SetParameters(parameters);
                FlowNavigation.Instance.ChangeScene(configBuilder.Build());
            });
        }


        // Layer 2번 (Page)
        public static void PushPage(
            ePageUi pageUi,
            Parameters parameters = null,
            ViewController.HideCompleteDelegate hideCallback = null
        )
        {
            // The push waits on PrepareRequest, so opening Collection_Ui first requests collection
            // info from the server.
            PrepareRequest(pageUi.ToString()).Then(() =>
            {
                var configBuilder = new FlowNavigationConfiguration.Builder();
                configBuilder.SetLayer(FlowNavigation.UiLayer.Page).SetName(pageUi.ToString());
                configBuilder.SetHideCallback(hideCallback);
                configBuilder.SetParameters(parameters);
                FlowNavigation.Instance.PushUiAsync(configBuilder.Build());
            });
        }


        // Layer 2번 (Page)
        public static T PushPage<T>(
            ePageUi pageUi,
            Parameters parameters = null,
            ViewController.HideCompleteDelegate hideCallback = null
        ) where T : ViewController
        {
            // Builds the same configuration as the async overload but skips PrepareRequest and
            // pushes immediately so the view can be returned. No server request is made, even for
            // names that PrepareRequest would handle.
            var configBuilder = new FlowNavigationConfiguration.Builder();
            configBuilder.SetLayer(FlowNavigation.UiLayer.Page).SetName(pageUi.ToString());
            configBuilder.SetHideCallback(hideCallback);
            configBuilder.SetParameters(parameters);

            return FlowNavigation.Instance.PushUi<T>(configBuilder.Build());
        }



        /// <summary>
        /// [1] Layer 3번 (Custom)
        /// </summary>
        public static void PushCustomPage(ePageUi pageUi, Parameters parameters = null)
        {
            PrepareRequest(pageUi.ToString()).Then(() =>
            {
                var configBuilder= new FlowNavigationConfiguration.Builder();
                configBuilder.SetLayer(FlowNavigation.UiLayer.Custom).SetName(pageUi.ToString());
                configBuilder.SetParameters(parameters);
                FlowNavigation.Instance.PushUiAsync(configBuilder.Build());
            });
        }


        // Layer 4번 (Popup)
        public static void PushPopup(ePopupUi popupUi, Parameters parameters = null)
        {
            PrepareRequest(popupUi.ToString()).Then(() =>
            {
                var configBuilder = new FlowNavigationConfiguration.Builder();
                configBuilder.SetLayer(FlowNavigation.UiLayer.Popup).SetName(popupUi.ToString());
                configBuilder.SetParameters(parameters);
                FlowNavigation.Instance.PushUiAsync(configBuilder.Build());
            });
        }


        // Layer 4번 (Popup)
        public static T PushPopup<T>(ePopupUi popupUi, Parameters parameters = null) where T : Component
        {
            // Synchronous popup push. T only has to be a Component, so a caller can get any
            // component script on the popup, not just a ViewController.
            var configBuilder = new FlowNavigationConfiguration.Builder();
            configBuilder.SetLayer(FlowNavigation.UiLayer.Popup).SetName(popupUi.ToString());
            configBuilder.SetParameters(parameters);

            return FlowNavigation.Instance.PushUi<T>(configBuilder.Build());
        }


        // Layer 5번 (System)
        public static T PushSystem<T>(string name, Parameters parameters = null) where T : Component
        {
            var configBuilder = new FlowNavigationConfiguration.Builder();
            configBuilder.SetLayer(FlowNavigation.UiLayer.System).SetName(name);
            configBuilder.SetParameters(parameters);

            return FlowNavigation.Instance.PushUi<T>(configBuilder.Build());
        }


        public static void Pop(ViewController viewController)
        {
            // Hands removal of this view to FlowNavigation; view controllers call this from their
            // close and back-key handlers.
            FlowNavigation.Instance.Pop(viewController);
        }


        // AndroidBackKey
        public static void BackKey()
        {
            FlowNavigation.Instance.ProcessBackKey();
        }


        public static int GetHistoryCount()
        {
            return FlowNavigation.Instance.GetHistoryCount();
        }


        public static T GetPageViewController<T>(ePageUi pageUi) where T : ViewController
        {
            // Looks the view up in navigation history by the enum's name, so it finds only views
            // held there.
            return FlowNavigation.Instance.GetHistoryUiEntity<T>(pageUi.ToString());
        }


        public static T GetPopupViewController<T>(ePopupUi popupUi) where T : ViewController
        {
            return FlowNavigation.Instance.GetHistoryUiEntity<T>(popupUi.ToString());
        }

        // Layer 2번
        public static bool HasPage(ePageUi pageUi)
        {
            return FlowNavigation.Instance.HasHistory(pageUi.ToString());
        }


        // Layer 4번
        public static bool HasPopup(ePopupUi popupUi)
        {
            return FlowNavigation.Instance.HasHistory(popupUi.ToString());
        }


        /// <summary>
        /// [7] Popup Parameters 공간 할당
        ///  - Popup 전용 Parameters 생성
        /// </summary>
        public static Parameters SpawnParam()
        {
            // Borrowed Parameters go back to the same pool through DespawnParam.
            return ParametersPool.Get();
        }


        /// <summary>
        /// [8] Popup Parameters 공간 해제
        ///  - Popup 전용 Parameters 삭제
        /// </summary>
        public static void DespawnParam(Parameters parameters)
        {
            ParametersPool.Release(parameters);
        }


        private static RSG.Promise PrepareRequest(string name)
        {
            // Chooses a request by screen name. Popup_PartnerFishing, Popup_GradeShop and
            // Collection_Ui each trigger their view model's server call; every other name resolves
            // at once.
            var promise = new RSG.Promise();
            WaitForResponse waitForResponse = null;

            if (name == ePopupUi.Popup_PartnerFishing.ToString())
            {
                var vm = GameIoc.ViewModel.GetInstance<PartnerFishingViewModel>();
                waitForResponse = vm.RequestFishing();
            }
            else if (name == ePopupUi.Popup_GradeShop.ToString())
            {
                var vm = GameIoc.ViewModel.GetInstance<GradeShopViewModel>();
                waitForResponse = vm.RequestList();
            }
            else if (name == ePageUi.Collection_Ui.ToString())
            {
                var vm = GameIoc.ViewModel.GetInstance<CollectionViewModel>();
                waitForResponse = vm.RequestCollectionInfo();
            }

            if (waitForResponse != null)
            {
                // Success resolves the promise. Any error rejects it with TimeoutException, so the
                // caller's Then callback does not run and the screen is not opened.
                waitForResponse
                    .OnSuccessContinueWith(() => promise.Resolve())
                    .OnErrorContinueWith(() =>
                    {
                        promise.Reject(new System.TimeoutException());
                    });
            }
            else
            {
                // With no request needed, the promise resolves synchronously. RSG still runs Then
                // callbacks added to an already resolved promise, so the push goes ahead.
                promise.Resolve();
            }

            return promise;
        }
    }
}

/*
 * Title scene entry that initializes once and then waits for the app's own setup before
 * initializing the title view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using BaseFrame;

using DorteTor.Service;

namespace DorteTor
{
    public class TitleSceneController : SceneController
    {
        [SerializeField]
        private TitleViewController _titleViewController;

        public override void Initialize(Parameters parameters)
        {
            // Repeat calls return early, so the coroutine starts only once.
            if (IsInited)
            {
                return;
            }

            base.Initialize(parameters);

            StartCoroutine(CoInitialize());
        }

        private IEnumerator CoInitialize()
        {
            // Waits one frame, then polls bInit every 0.01 s until the app reports ready.
            yield return null;

            while (!BF_App.Instance.bInit)
            {
                yield return new WaitForSeconds(0.01f);
            }

            _titleViewController.Initialize();
        }
    }
}

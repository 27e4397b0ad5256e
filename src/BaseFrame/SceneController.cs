/*
 * Base class for scene controllers. Initialize loads the Bootstrap scene additively once per
 * process, then marks the controller initialized. Overrides should call the base method.
 */
using UnityEngine;

namespace BaseFrame
{
    public class SceneController : MonoBehaviour
    {
        protected bool IsInited;
        /// <summary>
        /// Static and never reset, so only the first Initialize of any controller loads Bootstrap.
        /// </summary>
        static bool _isLoadedBootstrap;

        public virtual  void Initialize(Parameters parameters)
        {
            LoadBootstrap();
            IsInited = true;
        }

        void LoadBootstrap()
        {
            if (_isLoadedBootstrap)
            {
                return;
            }
            _isLoadedBootstrap = true;
            
            // Additive mode keeps the current scene loaded.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Bootstrap", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        public virtual void Finalized()
        {
            
        }
    }
}

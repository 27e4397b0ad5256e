/*
 * Abstract MonoBehaviour base whose subclasses implement Init, AllDespawn and both container
 * toggles, sharing a protected isInit flag.
 */
using UnityEngine;

namespace BaseFrame
{
    public abstract class IBaseSceneMain : MonoBehaviour
    {
        protected bool isInit;
        public abstract void Init();
        public abstract void AllDespawn();
        public abstract void SetActivePartnerContainer(bool _isActive);
        public abstract void SetActiveRodContainer(bool _isActive);
    }
}

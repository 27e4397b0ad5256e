/*
 * Sample handlers for the BF_CrossPromotion singleton. Init selects a promotion type,
 * Sample_Texture copies the manager's texture onto the RawImage of the scene object named
 * CrossImg, and DownloadTEst calls FreeDownLoad.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class CrossPromotion_Sample : MonoBehaviour
    {
        public void Init()
        {
            BF_Singleton_MonoBehaviour<BF_CrossPromotion>.Instance.Init(BF_Enum.eCrossPromotionType.Velrovo);
        }
        public void Sample_Texture()
        {
            // Find only sees active objects; if none is named CrossImg, the GetComponent call
            // throws.
            RawImage texture = GameObject.Find("CrossImg").GetComponent<RawImage>();
            texture.texture = BF_Singleton_MonoBehaviour<BF_CrossPromotion>.Instance.GetTexture();
        }
        public void DownloadTEst()
        {
            BF_Singleton_MonoBehaviour<BF_CrossPromotion>.Instance.FreeDownLoad();
        }
    }
}

/*
 * Shows a pooled water splash over the fish, normal or critical, on the canvas and returns it to
 * the pool one second later.
 */
using UnityEngine;
using DG.Tweening;
using BaseFrame;

public class FF_InGame_EffectDamageWater : MonoBehaviour
{
    #region Fields - Serialized
    public GameObject normal;
    public GameObject cri;
    #endregion
    #region Fields
    private GameObject effect;
    private Vector3 effectPos;
    #endregion
    #region Methods
    public void Init(Vector3 _fishPos,bool _isCri)
    {
        normal.SetActive(false);
        cri.SetActive(false);

        var cam = GetComponentInParent<Canvas>().worldCamera;
        // The fish's world position goes through the main camera's viewport onto this canvas's
        // camera.
        effectPos = cam.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(_fishPos));

        if(_isCri)
        {
            cri.SetActive(true);
            effect = cri;
        }
        else
        {
            normal.SetActive(true);
            effect = normal;
        }

        // The effect is placed at the converted canvas position, effectPos.
        effect.transform.position = effectPos;
        // Invoke finds RemoveDamage by name, so renaming it would stop the despawn.
        Invoke("RemoveDamage", 1f);
    }

    private void RemoveDamage()
    {
        BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, this.transform);
    }
    #endregion
}

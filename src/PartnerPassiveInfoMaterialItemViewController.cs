/*
 * Holds only empty Start and Update methods, so it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartnerPassiveInfoMaterialItemViewController : MonoBehaviour
{
    #region BaseFrame API
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion
}

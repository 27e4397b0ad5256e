using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds whether this water object can be fished, set per object in the inspector.
/// </summary>
public class QM_WaterProps : MonoBehaviour
{
    public bool canBeFished; // default value is false
}

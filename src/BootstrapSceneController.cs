/*
 * On start, instantiates the navigation prefab and zeroes its local position.
 */
using UnityEngine;

public class BootstrapSceneController : MonoBehaviour
{
  [SerializeField] private Transform _navigationPrefab;

  private void Start()
  {
    var navigation =  Instantiate(_navigationPrefab);
    navigation.localPosition = Vector3.zero;
  }
}

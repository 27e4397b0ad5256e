using UnityEngine;

namespace DorteTor
{
    /// <summary>
    /// 파트너 방의 3D 어항. 채운 비율(1 이상이면 가득)만큼 물 높이를 올린다.
    /// </summary>
    public class Partner_FishBowl : MonoBehaviour
    {
        [SerializeField] private Transform water = null;

        public void Init(float pointNormalize)
        {
            var scale = water.localScale;
            scale.y = Mathf.Clamp01(pointNormalize);
            water.localScale = scale;
        }
    }
}

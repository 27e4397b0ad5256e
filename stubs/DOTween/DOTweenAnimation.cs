// Stand-in for DOTween Pro's DOTweenAnimation component: a tween set up in the inspector, restarted from code.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only five types. DOTween Pro's DOTweenAnimationType also has Move, Rotate,
    /// Color and others.
    /// </summary>
    public enum DOTweenAnimationType
    {
        None,
        LocalMove,
        UIAnchorPos,
        Scale,
        Fade
    }

    /// <summary>
    /// This stub has no Awake or Start, so nothing plays until DORestart is called. DOTween Pro's
    /// component creates its tween on start and plays it when autoPlay is set.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public DOTweenAnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public Vector3 endValueV3;
        public float endValueFloat;

        bool _hasStart;
        Vector3 _startV3;
        float _startFloat;
        Tween _tween;

        /// <summary>Plays again from the value the target had before the first play, or from where it is now.</summary>
        public void DORestart(bool fromHere)
        {
            if (_tween != null) _tween.Kill();
            if (!_hasStart || fromHere) ReadStart();
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove:
                    transform.localPosition = _startV3;
                    _tween = transform.DOLocalMove(endValueV3, duration);
                    break;
                case DOTweenAnimationType.UIAnchorPos:
                    var rect = (RectTransform)transform;
                    rect.anchoredPosition = new Vector2(_startV3.x, _startV3.y);
                    _tween = DOTween.Sequence()
                        .Insert(0f, rect.DOAnchorPosX(endValueV3.x, duration).SetEase(easeType))
                        .Insert(0f, rect.DOAnchorPosY(endValueV3.y, duration).SetEase(easeType));
                    break;
                case DOTweenAnimationType.Scale:
                    transform.localScale = _startV3;
                    _tween = transform.DOScale(endValueV3, duration);
                    break;
                case DOTweenAnimationType.Fade:
                    var group = GetComponent<CanvasGroup>();
                    group.alpha = _startFloat;
                    _tween = group.DOFade(endValueFloat, duration);
                    break;
                default:
                    _tween = null;
                    return;
            }
            _tween.SetEase(easeType).SetDelay(delay);
        }

        /// <summary>Restarts the animations with this id on the same game object.</summary>
        public void DORestartById(string id)
        {
            foreach (var animation in GetComponents<DOTweenAnimation>())
            {
                if (animation.id == id) animation.DORestart(false);
            }
        }

        void ReadStart()
        {
            _hasStart = true;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove:
                    _startV3 = transform.localPosition;
                    break;
                case DOTweenAnimationType.UIAnchorPos:
                    var pos = ((RectTransform)transform).anchoredPosition;
                    _startV3 = new Vector3(pos.x, pos.y, 0f);
                    break;
                case DOTweenAnimationType.Scale:
                    _startV3 = transform.localScale;
                    break;
                case DOTweenAnimationType.Fade:
                    _startFloat = GetComponent<CanvasGroup>().alpha;
                    break;
            }
        }
    }
}

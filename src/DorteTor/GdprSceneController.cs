using System.Collections;
using BaseFrame;

namespace DorteTor
{
    /// <summary>
    /// Gdpr scene between Entry (and Option's GDPR button) and Title: it moves straight on to the
    /// title scene, one frame after it is set up so the scene change that opened it has finished.
    /// </summary>
    public class GdprSceneController : SceneController
    {
        public override void Initialize(Parameters parameters)
        {
            base.Initialize(parameters);
            StartCoroutine(CoChangeToTitle());
        }

        private IEnumerator CoChangeToTitle()
        {
            yield return null;
            FlowNavigationHelper.ChangeScene(eScene.Title);
        }
    }
}

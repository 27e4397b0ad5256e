/*
 * When the fish tank scene initializes, it runs the base setup and then pushes the fish tank page
 * with a newly spawned parameter set.
 */
using BaseFrame;
using UnityEngine;

namespace DorteTor
{
    public class FishTankSceneController : SceneController
    {
        public override void Initialize(Parameters parameters)
        {
            base.Initialize(parameters);

            var addParam = FlowNavigationHelper.SpawnParam();
            FlowNavigationHelper.PushPage(ePageUi.FishTank_Ui, addParam);
        }
    }
}

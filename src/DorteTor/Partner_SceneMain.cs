/*
 * Scene controller for the partner scene that only runs the base initialization.
 */
using UnityEngine;
using BaseFrame;
using UnityEngine.UI;
namespace DorteTor
{
    public class Partner_SceneMain : SceneController
    {
        public override void Initialize(Parameters parameters)
        {
            base.Initialize(parameters);
        }
    }
}

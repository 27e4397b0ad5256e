// Stand-in for UnityChan's spring-bone components: the manager holds its bones and simulates nothing.
using UnityEngine;

namespace UnityChan
{
    public class SpringBone : MonoBehaviour
    {
    }

    public class SpringManager : MonoBehaviour
    {
        public SpringBone[] springBones;
    }
}

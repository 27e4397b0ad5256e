/*
 * On entering the state machine, sets an integer animator parameter to a random entry of
 * stateIDArray, or to 0 when the array is empty.
 */
using UnityEngine;

public class RandomAnimBehaviour : StateMachineBehaviour
{
	public string parameterName = "ActiveSkillAnimID";

	public int[] stateIDArray = new int[]
	{
		0,
		1,
		2,
	};

	// OnStateMachineEnter is called when entering the state machine
	public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
		if (stateIDArray.Length <= 0)
		{
			animator.SetInteger(parameterName, 0);
			return;
		}

		// The integer Range excludes its upper bound, so every index of the array can be picked.
		int tIndex = UnityEngine.Random.Range(0, stateIDArray.Length);

		animator.SetInteger(parameterName, stateIDArray[tIndex]);
	}
}

/*
 * Each entry into the animator state this is attached to sets the integer parameter State to 0;
 * the exit overrides only call the base.
 */
using UnityEngine;

public class ResetState : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        // The name must match the controller's parameter exactly, or Unity warns and sets nothing.
        animator.SetInteger("State", 0);
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        base.OnStateMachineExit(animator, stateMachinePathHash);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}

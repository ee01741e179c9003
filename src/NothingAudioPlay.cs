/*
 * On state entry, calls RandomPlayNothingToDOAudio on the CharacterAudio of the animator's parent.
 * The lookup repeats until the component is found and is then cached; while it is missing, nothing
 * plays.
 */
using UnityEngine;

public class NothingAudioPlay : StateMachineBehaviour
{
    CharacterAudio _characterAudio;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        if (_characterAudio == null)
        {
            _characterAudio = animator.transform.parent.GetComponent<CharacterAudio>();
        }
        if (_characterAudio != null)
        {
            _characterAudio.RandomPlayNothingToDOAudio();
        }
    }
}

/*
 * On entering its animator state, calls RandomPlayHappyAudio on the CharacterAudio of the
 * animator's parent, then fires onEnter.
 */
using UnityEngine;
using UnityEngine.Events;

public class HappyAudioPlay : StateMachineBehaviour
{
    public UnityEvent onEnter;
    CharacterAudio _characterAudio;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        // Needs a parent transform. If the component is missing, it is looked up again on every
        // entry until found.
        if (_characterAudio == null)
        {
            _characterAudio = animator.transform.parent.GetComponent<CharacterAudio>();
        }
        if (_characterAudio != null)
        {
            _characterAudio.RandomPlayHappyAudio();
        }
        if (onEnter != null)
        {
            onEnter.Invoke();
        }
    }
}

// Stand-in for the DragonBones Unity runtime's UnityArmatureComponent and its Animation (records what was asked).
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public float timeScale = 1f;
        // The last Play request; kept on the component so a copy made by Instantiate keeps its own.
        public string lastAnimationName;
        public int lastPlayTimes;

        public Animation animation { get { return new Animation(this); } }
    }

    public class Animation
    {
        readonly UnityArmatureComponent owner;

        internal Animation(UnityArmatureComponent owner) { this.owner = owner; }

        // playTimes -1 loops for ever, 0 uses the clip's own count, n plays n times.
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            owner.lastAnimationName = animationName;
            owner.lastPlayTimes = playTimes;
            return new AnimationState(animationName, playTimes);
        }
    }

    public class AnimationState
    {
        public readonly string name;
        public readonly int playTimes;

        internal AnimationState(string name, int playTimes) { this.name = name; this.playTimes = playTimes; }
    }
}

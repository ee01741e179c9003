// Stand-in for DOTween Pro's DOTweenAnimation component (only play/pause state is kept).
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; }

        public void DOPlay() { isPlaying = true; }

        public void DOPause() { isPlaying = false; }
    }
}

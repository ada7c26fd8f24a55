// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): the tween it makes knows its duration and
// prints when it plays; nothing is animated.
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public int loops = 1;
        public Tween tween;

        void Awake()
        {
            tween = new Tween(this);
        }

        void OnEnable()
        {
            Host.Print("DOTween: " + name + " plays forwards");
        }
    }

    public class Tween
    {
        DOTweenAnimation m_pAnimation;

        internal Tween(DOTweenAnimation pAnimation)
        {
            m_pAnimation = pAnimation;
        }

        public float Duration(bool includeLoops = true)
        {
            return includeLoops ? m_pAnimation.duration * m_pAnimation.loops : m_pAnimation.duration;
        }

        public void PlayBackwards()
        {
            Host.Print("DOTween: " + m_pAnimation.name + " plays backwards");
        }
    }
}

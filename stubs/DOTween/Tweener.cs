// Replacement for DOTween: a tween of one value of one target, given as a start capture and a setter.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal override bool TargetGone { get { return target == null; } }

        internal override void Begin()
        {
            if (target != null)
                begin();
        }

        internal override void Apply(float e)
        {
            if (target != null)
                apply(e);
        }
    }
}

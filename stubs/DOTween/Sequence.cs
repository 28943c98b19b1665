// Replacement for DOTween: a sequence plays the tweens joined to it together, on its own timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        // Join starts the tween with the others (the scripts append nothing, so all start at 0).
        public Sequence Join(Tween t)
        {
            DOTween.Remove(t);
            if (t.loops < 0)
                t.loops = 1;
            items.Add(t);
            duration = Math.Max(duration, t.FullDuration);
            return this;
        }

        internal override bool TargetGone { get { return items.Count > 0 && items.TrueForAll(t => t.TargetGone); } }

        internal override void Begin()
        {
        }

        internal override void Apply(float e)
        {
            float time = e * duration;
            foreach (Tween t in items)
            {
                t.Goto(Math.Min(time, t.FullDuration));
                if (time >= t.FullDuration)
                    t.Finish();
            }
        }
    }
}

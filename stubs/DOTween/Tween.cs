// Replacement for DOTween: the base of tweens and sequences (timing, loops, ease, completion).
namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float elapsed;
        internal bool started, done, killed;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal abstract bool TargetGone { get; }
        internal abstract void Begin();
        internal abstract void Apply(float e);

        // Puts the tween at the given time from its start (loops and ease included).
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            float p = 1;
            if (duration > 0)
            {
                int loop = (int)(time / duration);
                p = (time - loop * duration) / duration;
                if (loops >= 0 && loop >= loops)
                {
                    loop = loops - 1;
                    p = 1;
                }
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    p = 1 - p;
            }
            Apply(Evaluate(ease, p));
        }

        // Moves the tween on by dt; true once it has ended.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed >= FullDuration)
                elapsed = FullDuration;
            Goto(elapsed);
            return elapsed >= FullDuration;
        }

        internal void Finish()
        {
            if (done)
                return;
            done = true;
            if (onComplete != null)
                onComplete();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                // Eases other than these six run linear in this stub, whereas the library gives
                // each ease its own curve.
                default: return t;
            }
        }
    }
}

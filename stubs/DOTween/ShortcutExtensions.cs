// Replacement for DOTween: the Transform tweens (move, scale, jump, punch scale).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position,
                e => target.position = from + (endValue - from) * e);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.zero, to = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () => from = target.localScale,
                e => target.localScale = from + (to - from) * e);
        }

        // Moves linearly to endValue while hopping numJumps times jumpPower high.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = Vector3.zero;
            int n = Math.Max(1, numJumps);
            Tweener jump = new Tweener(target, duration, () => from = target.position, e =>
            {
                float p = e * n % 1;
                target.position = from + (endValue - from) * e + new Vector3(0, jumpPower * 4 * p * (1 - p), 0);
            });
            return DOTween.Sequence().Join(jump.SetEase(Ease.Linear));
        }

        // Swings the scale by punch and back, fading out, ending at the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = Vector3.zero;
            int n = Math.Max(2, (int)(vibrato * duration));
            return new Tweener(target, duration, () => from = target.localScale, e =>
            {
                float s = (float)Math.Sin(Math.PI * n * e) * (1 - e);
                target.localScale = from + punch * (s < 0 ? s * Math.Clamp(elasticity, 0, 1) : s);
            });
        }
    }
}

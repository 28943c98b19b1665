// Replacement for DOTween: the UI tweens (Image fade and fill amount, Text typing).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * e;
                target.color = c;
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0, to = Math.Clamp(endValue, 0, 1);
            return new Tweener(target, duration, () => from = target.fillAmount,
                e => target.fillAmount = from + (to - from) * e);
        }

        // Writes endValue over the starting text, one more character at a time.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string from = "";
            return new Tweener(target, duration, () => from = target.text ?? "", e =>
            {
                // Tag characters count here like any other text, while DOTween's DOText, with rich
                // text on by default, never shows a tag half written.
                int n = Math.Clamp((int)Math.Round(endValue.Length * e), 0, endValue.Length);
                target.text = endValue.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
            });
        }
    }
}

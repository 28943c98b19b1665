// Replacement for DOTween: the list of running tweens, advanced each frame by the hidden "[DOTween]" object.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;

        static DOTween()
        {
            Engine.OnReset += () =>
            {
                tweens.Clear();
                updater = null;
            };
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static int KillAll()
        {
            int n = tweens.Count;
            foreach (Tween t in tweens)
                t.killed = true;
            tweens.Clear();
            return n;
        }

        // Infinite loops have no end, so they keep running (as in the library).
        public static int CompleteAll()
        {
            List<Tween> list = tweens.FindAll(t => t.loops >= 0);
            foreach (Tween t in list)
            {
                if (t.killed)
                    continue;
                t.Goto(t.FullDuration);
                End(t);
            }
            return list.Count;
        }

        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                    continue;
                if (t.TargetGone)
                {
                    t.killed = true;
                    tweens.Remove(t);
                }
                else if (t.Advance(dt))
                    End(t);
            }
        }

        static void End(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
            t.Finish();
        }
    }
}

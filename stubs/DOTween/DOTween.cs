// Stand-in for DOTween's DOTween class (DG.Tweening): DOTween.To and the list of live tweens, advanced each frame
// by a hidden DOTweenComponent created on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tweener> s_Tweens = new List<Tweener>();
        static DOTweenComponent s_Driver;

        /// <summary>Tweens the float behind getter/setter from its value at start to endValue.</summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(duration, () => start = getter(), e => setter(start + (endValue - start) * e));
        }

        /// <summary>Tweens the int behind getter/setter from its value at start to endValue, rounding each step.</summary>
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener(duration, () => start = getter(), e => setter((int)Math.Round(start + (endValue - start) * e)));
        }

        internal static void Add(Tweener tween)
        {
            if (s_Driver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(tween);
        }

        /// <summary>Advances every live tween by dt seconds and drops the killed ones.</summary>
        internal static void Step(float dt)
        {
            foreach (var tween in s_Tweens.ToArray())
                if (!tween.m_Killed) tween.Step(dt);
            s_Tweens.RemoveAll(t => t.m_Killed);
        }
    }
}

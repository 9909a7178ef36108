// Stand-in for DOTween's Tweener (DG.Tweening): one value moved over its duration, after its delay, with DOTween's
// default ease (OutQuad) or an AnimationCurve; OnUpdate after each step, OnComplete at the end, then killed
// unless SetAutoKill(false). The start value is read when the tween first starts.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly float m_Duration;
        readonly Action m_Startup;
        readonly Action<float> m_Apply;
        float m_Delay, m_ElapsedDelay, m_Position;
        bool m_Started, m_Playing = true, m_Completed, m_AutoKill = true;
        bool m_HasCurve;
        AnimationCurve m_Curve;
        Action m_OnUpdate, m_OnComplete;
        internal bool m_Killed;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            m_Duration = duration;
            m_Startup = startup;
            m_Apply = apply;
            DOTween.Add(this);
        }

        /// <summary>Eases with curve.Evaluate(0..1); a null curve is linear.</summary>
        public Tweener SetEase(AnimationCurve curve) { m_HasCurve = true; m_Curve = curve; return this; }
        public Tweener SetDelay(float delay) { m_Delay = delay; return this; }
        public Tweener SetAutoKill(bool autoKill) { m_AutoKill = autoKill; return this; }
        public Tweener OnUpdate(Action action) { m_OnUpdate = action; return this; }
        public Tweener OnComplete(Action action) { m_OnComplete = action; return this; }
        public Tweener Pause() { m_Playing = false; return this; }
        public Tweener Play() { m_Playing = true; return this; }

        /// <summary>Sends the tween to the given time (its delay counts as passed) and leaves it paused.</summary>
        public void Goto(float to)
        {
            if (m_Killed) return;
            m_Playing = false;
            m_Completed = false;
            m_ElapsedDelay = m_Delay;
            Seek(to);
        }

        /// <summary>Jumps to the end value and finishes the tween (OnComplete, then killed if auto-kill).</summary>
        public void Complete()
        {
            if (m_Killed || m_Completed) return;
            m_ElapsedDelay = m_Delay;
            Seek(m_Duration);
            Finish();
        }

        internal void Step(float dt)
        {
            if (!m_Playing || m_Completed) return;
            if (m_ElapsedDelay < m_Delay)
            {
                m_ElapsedDelay += dt;
                if (m_ElapsedDelay < m_Delay) return;
                dt = m_ElapsedDelay - m_Delay;
                m_ElapsedDelay = m_Delay;
            }
            Seek(m_Position + dt);
            if (m_Position >= m_Duration) Finish();
        }

        void Seek(float position)
        {
            if (!m_Started)
            {
                m_Started = true;
                m_Startup();
            }
            m_Position = Mathf.Clamp(position, 0, m_Duration);
            m_Apply(Ease(m_Duration > 0 ? m_Position / m_Duration : 1));
            m_OnUpdate?.Invoke();
        }

        void Finish()
        {
            m_Completed = true;
            m_Playing = false;
            if (m_AutoKill) m_Killed = true;
            m_OnComplete?.Invoke();
        }

        float Ease(float t)
        {
            if (m_HasCurve) return m_Curve == null ? t : m_Curve.Evaluate(t);
            return t * (2 - t);
        }
    }
}

// Stand-in for DOTween (DG.Tweening): Text.DOText and the DOTweenAnimation component, run by the
// stand-in engine's frame loop.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A timed animation: advanced each frame, calling onComplete when its duration has run.</summary>
    public class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration;
        internal Action<float> update;
        double elapsed;

        internal bool Advance(float dt)
        {
            if (!(target is null) && !target) return true;
            elapsed += dt;
            bool done = elapsed >= duration - 1e-6;
            update?.Invoke(done ? 1f : (float)(elapsed / duration));
            if (done) onComplete?.Invoke();
            return done;
        }
    }

    public class Tweener : Tween { }

    public static class DOTweenModuleUI
    {
        /// <summary>Types the text out over the duration, then sets it whole.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            var t = new Tweener { target = target, duration = duration };
            t.update = p => target.text = endValue.Substring(0, (int)(endValue.Length * p));
            Engine.AddTween(t);
            return t;
        }
    }

    /// <summary>Plays when enabled and invokes onComplete after its duration.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public UnityEvent onComplete = new UnityEvent();

        void OnEnable()
        {
            Engine.AddTween(new Tween { target = this, duration = duration, onComplete = this.onComplete.Invoke });
        }
    }
}

// Stand-in for DOTween (DG.Tweening): a small working replacement for the fade that
// GyroBaseControl plays forward and backward, advanced by Host's frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal static List<Tweener> tweeners = new List<Tweener>();
        readonly float from, to, duration;
        readonly System.Action<float> setter;
        float elapsed;
        bool isPlaying = true, autoKill = true;
        TweenCallback onStepComplete;
        public bool isBackwards;

        internal Tweener(float from, float to, float duration, System.Action<float> setter)
        {
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.setter = setter;
            tweeners.Add(this);
        }

        public Tweener SetAutoKill(bool autoKill) { this.autoKill = autoKill; return this; }
        public Tweener Pause() { isPlaying = false; return this; }
        public Tweener OnStepComplete(TweenCallback action) { onStepComplete = action; return this; }
        public void PlayForward() { isBackwards = false; isPlaying = true; }
        public void PlayBackwards() { isBackwards = true; isPlaying = true; }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in tweeners.ToList().Where(t => t.isPlaying))
            {
                t.elapsed = System.Math.Clamp(t.elapsed + (t.isBackwards ? -deltaTime : deltaTime), 0f, t.duration);
                // Interpolates linearly. DOTween's default ease is OutQuad, so the real fade
                // follows a different alpha curve.
                t.setter(t.from + (t.to - t.from) * t.elapsed / t.duration);
                if (t.elapsed == (t.isBackwards ? 0f : t.duration))
                {
                    t.isPlaying = false;
                    if (t.autoKill) tweeners.Remove(t);
                    t.onStepComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener(target.alpha, endValue, duration, value => target.alpha = value);
    }
}

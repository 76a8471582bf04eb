// Stand-in for DOTween: tweens of a transform or a text's alpha that advance with the frames,
// with their ease, and AsyncWaitForCompletion. A tween whose target is destroyed is killed, which
// also ends the wait.
using System;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InQuint }

    public class Tween
    {
        private readonly TaskCompletionSource completion = new TaskCompletionSource();
        private Ease ease = Ease.OutQuad;

        public Tween SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Task AsyncWaitForCompletion() => completion.Task;

        private float Eased(float t) => ease == Ease.InQuint ? t * t * t * t * t : t * (2 - t);

        /// <summary>Takes the start value on its first frame, then sets the blend of start and end each frame.</summary>
        internal static Tween To<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> blend)
        {
            var tween = new Tween();
            float elapsed = 0;
            bool started = false;
            T startValue = default;
            Loop.pollers.Add(() =>
            {
                if (target == null) return tween.completion.TrySetResult();
                if (!started) (started, startValue) = (true, getter());
                elapsed += Time.deltaTime;
                float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
                setter(blend(startValue, endValue, tween.Eased(t)));
                return t >= 1 && tween.completion.TrySetResult();
            });
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            Tween.To(target, () => target.rotation, v => target.rotation = v, endValue, duration, Quaternion.Lerp);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Tween.To(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z),
                endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tween DOFade(this TextMeshProUGUI target, float endValue, float duration) =>
            Tween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a),
                endValue, duration, (a, b, t) => a + (b - a) * t);
    }
}

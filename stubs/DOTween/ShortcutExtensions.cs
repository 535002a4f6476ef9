// Stand-in for DOTween (DG.Tweening), written for this project: the real library ships only for Unity.
// This file: the shortcut extensions the game calls on Transform, RectTransform, CanvasGroup, Image,
// Text and SpriteRenderer. Each tweens the named property from its value when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = snapping ? MathF.Round(y) : y;
                target.position = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = snapping ? MathF.Round(x) : x;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                s.y = y;
                target.localScale = s;
            }, endValue, duration);
        }

        // Fast: each angle turns the short way (never beyond 360 degrees).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Create(target, duration, () =>
            {
                Vector3 s = target.eulerAngles;
                Vector3 d = new Vector3(Turn(s.x, endValue.x), Turn(s.y, endValue.y), Turn(s.z, endValue.z));
                return e => target.eulerAngles = s + d * e;
            });
        }

        // Moves from the current position through the points in straight lines at an even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration)
        {
            // Only straight segments are drawn in this stub. DOTween's DOPath also takes a path
            // type such as CatmullRom or CubicBezier, with Linear as the default.
            return DOTween.Create(target, duration, () =>
            {
                Vector3[] points = new Vector3[path.Length + 1];
                points[0] = target.position;
                Array.Copy(path, 0, points, 1, path.Length);
                float[] lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++)
                {
                    lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
                }
                float total = lengths[lengths.Length - 1];
                return e =>
                {
                    float d = Math.Clamp(e, 0f, 1f) * total;
                    int i = 1;
                    while (i < points.Length - 1 && lengths[i] < d)
                    {
                        i++;
                    }
                    if (i >= points.Length)
                    {
                        return;
                    }
                    float seg = lengths[i] - lengths[i - 1];
                    float f = seg > 0f ? Math.Clamp((d - lengths[i - 1]) / seg, 0f, 1f) : 1f;
                    target.position = points[i - 1] + (points[i] - points[i - 1]) * f;
                };
            });
        }

        // Shakes the scale around its start value: vibrato shakes a second, fading out when asked,
        // ending on the start value; randomness (0..180) tilts each shake's axes apart by a fixed
        // pseudo-random amount, so the game's Random sequence is left alone.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOTween.Create(target, duration, () =>
            {
                Vector3 s = target.localScale;
                float shakes = Math.Max(1f, vibrato * duration);
                return e =>
                {
                    if (e >= 1f)
                    {
                        target.localScale = s;
                        return;
                    }
                    float amount = strength * (fadeOut ? 1f - e : 1f) * MathF.Sin(e * shakes * MathF.PI);
                    float lean = MathF.Sin((int)(e * shakes) * 2.39996f) * randomness / 180f;
                    target.localScale = s + new Vector3(1f + lean, 1f - lean, 1f) * amount;
                };
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = snapping ? MathF.Round(x) : x;
                target.anchoredPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = snapping ? MathF.Round(y) : y;
                target.anchoredPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Float(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }

        // Kills the tweens started on target (completing them first when asked); returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        private static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return DOTween.Create(target, duration, () =>
            {
                float s = get();
                return e => set(s + (end - s) * e);
            });
        }

        private static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return DOTween.Create(target, duration, () =>
            {
                Vector3 s = get();
                Vector3 d = end - s;
                return e => set(s + d * e);
            });
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        private static Color Alpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        // The short turn from angle a to angle b, in -180..180.
        private static float Turn(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}

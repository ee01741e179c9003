// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DOFade, DOText...) on Unity components.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Imitates DOTween's shortcut tweens with plain interpolation: each shortcut hands
    /// TweenManager.Add a target, a duration and a setup function, which reads the start value when
    /// it runs and returns a setter that places the value at progress k. L interpolates linearly
    /// between start and end, and S rounds each component when snapping is asked. The single-axis
    /// moves and anchor moves write only their own axis and reread the others each step, so other
    /// motion on those axes is kept. Fast rotation turns each Euler angle the short way through
    /// Delta: from 350 to 10, (10 - 350) % 360 is -340, which becomes +20, so the angle runs from
    /// 350 to 370. DOJump adds a parabola of height jumpPower to the straight path for each hop,
    /// and DOText shows a rounded k share of the characters, copying rich-text tags whole.
    /// </summary>
    public static class ShortcutExtensions
    {
        static float L(float a, float b, float k) { return a + (b - a) * k; }
        static Vector3 L(Vector3 a, Vector3 b, float k) { return new Vector3(L(a.x, b.x, k), L(a.y, b.y, k), L(a.z, b.z, k)); }
        static Color L(Color a, Color b, float k) { return new Color(L(a.r, b.r, k), L(a.g, b.g, k), L(a.b, b.b, k), L(a.a, b.a, k)); }
        static float S(float v, bool snap) { return snap ? (float)Math.Round(v) : v; }
        static Vector3 S(Vector3 v, bool snap) { return new Vector3(S(v.x, snap), S(v.y, snap), S(v.z, snap)); }

        static Tweener T(UnityEngine.Object target, float d, Func<Action<float>> setup)
        {
            return TweenManager.Add(new Tweener(), target, d, setup);
        }

        // axis -1 moves all three, 0 only x, 1 only y (the others stay live).
        static Tweener Move(Transform t, bool local, int axis, Vector3 end, float d, bool snap)
        {
            return T(t, d, () =>
            {
                Vector3 a = local ? t.localPosition : t.position;
                return k =>
                {
                    Vector3 v = S(L(a, end, k), snap), c = local ? t.localPosition : t.position;
                    if (axis == 0) { c.x = v.x; v = c; }
                    else if (axis == 1) { c.y = v.y; v = c; }
                    if (local) t.localPosition = v; else t.position = v;
                };
            });
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return Move(t, false, -1, endValue, duration, snapping); }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) { return Move(t, false, 0, new Vector3(endValue, 0, 0), duration, snapping); }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) { return Move(t, false, 1, new Vector3(0, endValue, 0), duration, snapping); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return Move(t, true, -1, endValue, duration, snapping); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) { return Move(t, true, 0, new Vector3(endValue, 0, 0), duration, snapping); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) { return Move(t, true, 1, new Vector3(0, endValue, 0), duration, snapping); }

        // Fast takes the shortest way to each end angle; FastBeyond360 turns through the full difference.
        static Tweener Rotate(Transform t, bool local, Vector3 end, float d, RotateMode mode)
        {
            return T(t, d, () =>
            {
                Vector3 a = local ? t.localEulerAngles : t.eulerAngles;
                Vector3 b = mode == RotateMode.FastBeyond360 ? end
                    : new Vector3(a.x + Delta(a.x, end.x), a.y + Delta(a.y, end.y), a.z + Delta(a.z, end.z));
                return k => { if (local) t.localEulerAngles = L(a, b, k); else t.eulerAngles = L(a, b, k); };
            });
        }

        static float Delta(float a, float b)
        {
            float d = (b - a) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(t, false, endValue, duration, mode); }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(t, true, endValue, duration, mode); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return T(t, duration, () => { Vector3 a = t.localScale; return k => t.localScale = L(a, endValue, k); });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }

        // Moves to endValue while hopping numJumps times, each jumpPower high.
        public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return TweenManager.Add(new Sequence(), t, duration, () =>
            {
                Vector3 a = t.position;
                return k =>
                {
                    float f = k * Math.Max(1, numJumps) % 1f;
                    Vector3 v = L(a, endValue, k);
                    v.y += jumpPower * 4f * f * (1f - f);
                    t.position = S(v, snapping);
                };
            });
        }

        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration)
        {
            return T(c, duration, () => { float a = c.orthographicSize; return k => c.orthographicSize = L(a, endValue, k); });
        }

        public static Tweener DOColor(this Material m, Color endValue, string property, float duration)
        {
            return T(m, duration, () => { Color a = m.GetColor(property); return k => m.SetColor(property, L(a, endValue, k)); });
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            return T(r, duration, () => { Color a = r.color; return k => r.color = L(a, endValue, k); });
        }

        // Tweens alpha only; r, g, b stay whatever they are meanwhile.
        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float end, float d)
        {
            return T(target, d, () =>
            {
                float a = get().a;
                return k => { Color c = get(); c.a = L(a, end, k); set(c); };
            });
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) { return Fade(r, () => r.color, c => r.color = c, endValue, duration); }
        public static Tweener DOFade(this Image i, float endValue, float duration) { return Fade(i, () => i.color, c => i.color = c, endValue, duration); }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return T(g, duration, () => { float a = g.alpha; return k => g.alpha = L(a, endValue, k); });
        }

        static Tweener Anchor(RectTransform t, int axis, Vector2 end, float d, bool snap)
        {
            return T(t, d, () =>
            {
                Vector2 a = t.anchoredPosition;
                return k =>
                {
                    Vector2 v = t.anchoredPosition;
                    if (axis != 1) v.x = S(L(a.x, end.x, k), snap);
                    if (axis != 0) v.y = S(L(a.y, end.y, k), snap);
                    t.anchoredPosition = v;
                };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) { return Anchor(t, -1, endValue, duration, snapping); }
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) { return Anchor(t, 0, new Vector2(endValue, 0), duration, snapping); }
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) { return Anchor(t, 1, new Vector2(0, endValue), duration, snapping); }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return T(t, duration, () =>
            {
                Vector2 a = t.sizeDelta;
                return k => t.sizeDelta = new Vector2(S(L(a.x, endValue.x, k), snapping), S(L(a.y, endValue.y, k), snapping));
            });
        }

        // Types endValue in over the duration; with richTextEnabled tags are written whole and
        // don't count as typed characters.
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true)
        {
            string s = endValue ?? "";
            return T(text, duration, () =>
            {
                int visible = richTextEnabled ? CountVisible(s) : s.Length;
                return k => text.text = Typed(s, (int)Math.Round(visible * k), richTextEnabled);
            });
        }

        static int CountVisible(string s)
        {
            int n = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int close = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (close > 0) i = close; else n++;
            }
            return n;
        }

        static string Typed(string s, int n, bool rich)
        {
            if (!rich) return s.Substring(0, Math.Min(n, s.Length));
            StringBuilder sb = new StringBuilder();
            for (int i = 0, shown = 0; i < s.Length; i++)
            {
                int close = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (close > 0) { sb.Append(s, i, close - i + 1); i = close; }
                else if (shown < n) { sb.Append(s[i]); shown++; }
            }
            return sb.ToString();
        }
    }
}

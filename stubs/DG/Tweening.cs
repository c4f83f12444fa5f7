// Stand-in for DOTween: tweens change their targets' values over the simulated time of the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TFloat = DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>;
using TVector2 = DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>;
using TVector3 = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions>;
using TVector4 = DG.Tweening.Core.TweenerCore<UnityEngine.Vector4, UnityEngine.Vector4, DG.Tweening.Plugins.Options.VectorOptions>;
using TColor = DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>;
using TPath = DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3[], DG.Tweening.Plugins.Options.Vector3ArrayOptions>;

namespace DG.Tweening
{
    /// <summary>
    /// Only eight eases, with OutQuad at zero as the default; DOTween's Ease has many more,
    /// starting with Unset, so the numeric values differ.
    /// </summary>
    public enum Ease { OutQuad, Linear, OutBack, OutCubic, InOutSine, OutExpo, InOutBack, OutBounce }
    /// <summary>
    /// No Incremental, which DOTween's LoopType also has.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween also has WorldAxisAdd and LocalAxisAdd, missing here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    /// <summary>
    /// X to W are 1, 2, 4 and 8 so that bit i masks component i in Values.Mix; DOTween gives them
    /// 2, 4, 8 and 16.
    /// </summary>
    public enum AxisConstraint { None, X = 1, Y = 2, Z = 4, W = 8 }
    /// <summary>
    /// DOTween's Uppercase, Lowercase and Numerals modes are missing here.
    /// </summary>
    public enum ScrambleMode { None, All, Custom }

    public struct Color2
    {
        public Color ca, cb;
        public Color2(Color ca, Color cb) { this.ca = ca; this.cb = cb; }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, waited, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool autoKill = true, playing = true, backwards, started, complete, killed;
        internal Action onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float p);

        public void Play() => playing = true;
        public void Pause() => playing = false;
        public YieldInstruction WaitForCompletion() => new Wait { tween = this };

        internal void Update(float dt)
        {
            if (killed || !playing || complete && !backwards) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay) return;
                dt = waited - delay;
            }
            Goto(position + (backwards ? -dt : dt), true);
        }

        // Moves to a time over all loops (delay excluded) and sets the target's value there.
        internal void Goto(float to, bool callbacks)
        {
            if (!started) { started = true; waited = delay; Begin(); }
            float total = loops < 0 ? float.PositiveInfinity : duration * loops;
            position = Math.Clamp(to, 0, total);
            if (loops < 0 && duration > 0) position %= 2 * duration;
            int loop = duration > 0 ? (int)(position / duration) : 0;
            float t = duration > 0 ? position / duration - loop : 1;
            bool end = position >= total;
            if (end) { loop = loops - 1; t = 1; }
            Apply(Eval(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t));
            if (end && !complete)
            {
                complete = true;
                if (callbacks) onComplete?.Invoke();
                if (autoKill) killed = true;
            }
            complete = end;
            if (backwards && position <= 0) playing = false;
        }

        internal void Complete(bool callbacks)
        {
            if (loops >= 0) Goto(duration * loops, callbacks);
        }

        static float Eval(Ease e, float x)
        {
            if (x <= 0 || x >= 1) return x <= 0 ? 0 : 1;
            const float s = 1.70158f, s2 = s * 1.525f, b = 7.5625f;
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.OutBack: x -= 1; return x * x * ((s + 1) * x + s) + 1;
                case Ease.OutCubic: x -= 1; return x * x * x + 1;
                case Ease.InOutSine: return (1 - MathF.Cos(MathF.PI * x)) / 2;
                case Ease.OutExpo: return 1 - MathF.Pow(2, -10 * x);
                case Ease.InOutBack:
                    x *= 2;
                    return x < 1 ? x * x * ((s2 + 1) * x - s2) / 2 : ((x -= 2) * x * ((s2 + 1) * x + s2) + 2) / 2;
                case Ease.OutBounce:
                    if (x < 1 / 2.75f) return b * x * x;
                    if (x < 2 / 2.75f) return b * (x -= 1.5f / 2.75f) * x + 0.75f;
                    if (x < 2.5f / 2.75f) return b * (x -= 2.25f / 2.75f) * x + 0.9375f;
                    return b * (x -= 2.625f / 2.75f) * x + 0.984375f;
                default: return x * (2 - x);
            }
        }

        class Wait : CustomYieldInstruction
        {
            internal Tween tween;
            public override bool keepWaiting => !tween.killed && !tween.complete;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public static class DOTween
    {
        /// <summary>
        /// Only the Vector2 overload exists here; DOTween.To has overloads for float, int, Color
        /// and other types.
        /// </summary>
        public static TVector2 To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration) =>
            Make<Vector2, Vector2, VectorOptions>(null, getter, setter, endValue, duration);

        internal static TweenerCore<T1, T2, TOptions> Make<T1, T2, TOptions>(object target, Func<T1> getter, Action<T1> setter, T2 endValue, float duration)
        {
            var t = new TweenerCore<T1, T2, TOptions> { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            TweenRunner.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == int.MaxValue ? -1 : loops;
            t.loopType = loopType;
            return t;
        }

        // Runs from the end value with the given alpha (plus the current colour if relative) to the current colour.
        public static TColor From(this TColor t, float fromAlphaValue, bool setImmediately, bool isRelative)
        {
            var current = t.getter();
            var from = t.endValue;
            from.a = fromAlphaValue;
            if (isRelative) from += current;
            t.startValue = from;
            t.endValue = current;
            t.startSet = true;
            if (setImmediately) t.setter(from);
            return t;
        }

        public static Tweener SetOptions(this TColor t, bool alphaOnly) { t.plugOptions.alphaOnly = alphaOnly; return t; }
        public static Tweener SetOptions(this TVector2 t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TVector4 t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Quaternion, Vector3, QuaternionOptions> t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Rect, Rect, RectOptions> t, bool snapping) { t.plugOptions.snapping = snapping; return t; }
        public static Tweener SetOptions(this TPath t, bool snapping) { t.plugOptions.snapping = snapping; return t; }

        public static Tweener SetOptions(this TVector2 t, AxisConstraint axisConstraint, bool snapping) { t.plugOptions.axisConstraint = axisConstraint; return t.SetOptions(snapping); }
        public static Tweener SetOptions(this TVector4 t, AxisConstraint axisConstraint, bool snapping) { t.plugOptions.axisConstraint = axisConstraint; return t.SetOptions(snapping); }
        public static Tweener SetOptions(this TPath t, AxisConstraint axisConstraint, bool snapping) { t.plugOptions.axisConstraint = axisConstraint; return t.SetOptions(snapping); }

        /// <summary>
        /// richTextEnabled is ignored, so tags are revealed character by character like other text,
        /// unlike DOTween, which keeps rich-text tags whole while animating.
        /// </summary>
        public static Tweener SetOptions(this TweenerCore<string, string, StringOptions> t, bool richTextEnabled, ScrambleMode scrambleMode, string scrambleChars)
        {
            t.plugOptions.scrambleMode = scrambleMode;
            t.plugOptions.scrambleChars = scrambleChars;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static TVector3 DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TVector3 DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TVector3 DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make<Vector3, Vector3, VectorOptions>(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = DOTween.Make<Quaternion, Vector3, QuaternionOptions>(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);
            t.plugOptions.rotateMode = mode;
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness) =>
            Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, randomness);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90) =>
            Shake(target, () => target.localScale, v => target.localScale = v, duration, new Vector3(strength, strength, strength), vibrato, randomness);

        // Offsets from the start of alternating sign, shrinking to zero, each cut by up to randomness/180.
        static Tweener Shake(Transform target, Func<Vector3> getter, Action<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness)
        {
            // Offsets stay on the line of the strength vector; DOTween instead uses randomness as
            // an angle in degrees that turns each shake step in a random direction.
            var offsets = new Vector3[Math.Max(2, (int)(vibrato * duration))];
            for (int i = 0; i < offsets.Length - 1; i++)
                offsets[i] = strength * ((i % 2 == 0 ? 1 : -1) * (1 - (float)i / (offsets.Length - 1)) * (1 - UnityEngine.Random.Range(0, randomness / 180)));
            var t = DOTween.Make<Vector3, Vector3[], Vector3ArrayOptions>(target, getter, setter, offsets, duration);
            t.plugOptions.relative = true;
            return t;
        }

        // Kills the tweens made on the component and those made on its transform.
        public static int DOKill(this Component target) =>
            TweenRunner.Each(t => ReferenceEquals(t.target, target) || ReferenceEquals(t.target, target.transform), t => t.killed = true);

        public static TColor DOColor(this Light target, Color endValue, float duration) =>
            DOTween.Make<Color, Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration);

        public static TFloat DOIntensity(this Light target, float endValue, float duration) =>
            DOTween.Make<float, float, FloatOptions>(target, () => target.intensity, v => target.intensity = v, endValue, duration);

        public static TFloat DOShadowStrength(this Light target, float endValue, float duration) =>
            DOTween.Make<float, float, FloatOptions>(target, () => target.shadowStrength, v => target.shadowStrength = v, endValue, duration);

        // Adds its own change to the colour, so that it blends with other tweens of it.
        public static Tweener DOBlendableColor(this Light target, Color endValue, float duration)
        {
            var last = default(Color);
            return DOTween.Make<Color, Color, ColorOptions>(target, () => last = target.color, c => { target.color += c - last; last = c; }, endValue, duration);
        }

        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
        {
            var t = DOTween.Make<Color2, Color2, ColorOptions>(target, () => new Color2(target.startColor, target.endColor),
                c => { target.startColor = c.ca; target.endColor = c.cb; }, endValue, duration);
            t.startValue = startValue;
            t.startSet = true;
            return t;
        }
    }

    public static class DOTweenModuleUI
    {
        public static TVector2 DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Make<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        public static TVector2 DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Make<Vector2, Vector2, VectorOptions>(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);

        public static TColor DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.Make<Color, Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration);

        public static TFloat DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Make<float, float, FloatOptions>(target, () => target.alpha, v => target.alpha = v, endValue, duration);

        public static TColor DOColor(this Outline target, Color endValue, float duration) =>
            DOTween.Make<Color, Color, ColorOptions>(target, () => target.effectColor, c => target.effectColor = c, endValue, duration);

        public static TColor DOFade(this Outline target, float endValue, float duration)
        {
            var end = target.effectColor;
            end.a = endValue;
            var t = target.DOColor(end, duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static TVector2 DOScale(this Outline target, Vector2 endValue, float duration) =>
            DOTween.Make<Vector2, Vector2, VectorOptions>(target, () => target.effectDistance, v => target.effectDistance = v, endValue, duration);

        public static TVector2 DOFlexibleSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping) =>
            Size(target, () => new Vector2(target.flexibleWidth, target.flexibleHeight), v => { target.flexibleWidth = v.x; target.flexibleHeight = v.y; }, endValue, duration, snapping);

        public static TVector2 DOMinSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping) =>
            Size(target, () => new Vector2(target.minWidth, target.minHeight), v => { target.minWidth = v.x; target.minHeight = v.y; }, endValue, duration, snapping);

        public static TVector2 DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping) =>
            Size(target, () => new Vector2(target.preferredWidth, target.preferredHeight), v => { target.preferredWidth = v.x; target.preferredHeight = v.y; }, endValue, duration, snapping);

        static TVector2 Size(LayoutElement target, Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration, bool snapping)
        {
            var t = DOTween.Make<Vector2, Vector2, VectorOptions>(target, getter, setter, endValue, duration);
            t.plugOptions.snapping = snapping;
            return t;
        }
    }

    // The int-returning members act on the tweens made on the mixer and return their number.
    public static class DOTweenModuleAudio
    {
        public static TFloat DOFade(this AudioSource target, float endValue, float duration) =>
            DOTween.Make<float, float, FloatOptions>(target, () => target.volume, v => target.volume = v, endValue, duration);

        public static TFloat DOPitch(this AudioSource target, float endValue, float duration) =>
            DOTween.Make<float, float, FloatOptions>(target, () => target.pitch, v => target.pitch = v, endValue, duration);

        public static TFloat DOSetFloat(this AudioMixer target, string floatName, float endValue, float duration) =>
            DOTween.Make<float, float, FloatOptions>(target, () => { target.GetFloat(floatName, out var v); return v; }, v => target.SetFloat(floatName, v), endValue, duration);

        public static int DOComplete(this AudioMixer target, bool withCallbacks) => Each(target, t => t.Complete(withCallbacks));
        public static int DOFlip(this AudioMixer target) => Each(target, t => t.backwards = !t.backwards);
        public static int DOPause(this AudioMixer target) => Each(target, t => t.playing = false);
        public static int DOPlay(this AudioMixer target) => Each(target, t => t.playing = true);
        public static int DOTogglePause(this AudioMixer target) => Each(target, t => t.playing = !t.playing);
        public static int DOPlayBackwards(this AudioMixer target) => Each(target, t => t.backwards = t.playing = true);
        public static int DOSmoothRewind(this AudioMixer target) => target.DOPlayBackwards();
        public static int DOPlayForward(this AudioMixer target) => Each(target, t => { t.backwards = false; t.playing = true; });
        public static int DORewind(this AudioMixer target) => Each(target, t => { t.Goto(0, false); t.playing = false; });
        public static int DORestart(this AudioMixer target) => Each(target, t => { t.backwards = false; t.Goto(0, false); t.playing = true; });

        public static int DOGoto(this AudioMixer target, float to, bool andPlay) => Each(target, t => { t.Goto(to, false); t.playing = andPlay; });

        public static int DOKill(this AudioMixer target, bool complete) => Each(target, t =>
        {
            if (complete) t.Complete(true);
            t.killed = true;
        });

        static int Each(AudioMixer target, Action<Tween> action) => TweenRunner.Each(t => ReferenceEquals(t.target, target), action);
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { internal AxisConstraint axisConstraint; internal bool snapping; }
    public struct ColorOptions { internal bool alphaOnly; }
    public struct QuaternionOptions { internal RotateMode rotateMode; internal bool snapping; }
    public struct RectOptions { internal bool snapping; }
    public struct StringOptions { internal ScrambleMode scrambleMode; internal string scrambleChars; }
    public struct Vector3ArrayOptions { internal AxisConstraint axisConstraint; internal bool snapping, relative; }
}

namespace DG.Tweening.Core
{
    // T1 is the target's value, T2 the start and end values (euler angles for a rotation, the points of a path).
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal Func<T1> getter;
        internal Action<T1> setter;
        internal T2 startValue, endValue;
        internal TPlugOptions plugOptions;
        internal bool startSet;

        internal override void Begin() { if (!startSet) startValue = (T2)Values.Start(getter(), endValue, plugOptions); }

        internal override void Apply(float p) => setter((T1)Values.Lerp(startValue, endValue, p, plugOptions));
    }

    // Its Update advances the live tweens; a scene reset destroys it and drops them.
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (!instance) instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            instance.tweens.Add(t);
        }

        internal static int Each(Predicate<Tween> match, Action<Tween> action)
        {
            var found = instance ? instance.tweens.FindAll(t => !t.killed && match(t)) : new List<Tween>();
            found.ForEach(action);
            return found.Count;
        }

        void Update()
        {
            foreach (var t in tweens.ToArray()) t.Update(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    static class Values
    {
        internal static object Start(object current, object end, object options)
        {
            switch (options)
            {
                case QuaternionOptions q:
                    Vector3 from = ((Quaternion)current).eulerAngles, to = (Vector3)end;
                    return q.rotateMode == RotateMode.Fast ? to + new Vector3(Wrap(from.x - to.x), Wrap(from.y - to.y), Wrap(from.z - to.z)) : from;
                case Vector3ArrayOptions _: return new[] { (Vector3)current };
                default: return current;
            }
        }

        static float Wrap(float degrees) => degrees - 360 * MathF.Round(degrees / 360);

        internal static object Lerp(object a, object b, float p, object options)
        {
            switch (options)
            {
                case VectorOptions v: return Mix(a, b, p, v.snapping, (int)v.axisConstraint);
                case ColorOptions c: return Mix(a, b, p, false, c.alphaOnly ? 0b10001000 : 0);
                case QuaternionOptions q: return Quaternion.Euler((Vector3)Mix(a, b, p, q.snapping, 0));
                case RectOptions r: return Mix(a, b, p, r.snapping, 0);
                case StringOptions s: return Reveal((string)a, (string)b, p, s);
                case Vector3ArrayOptions o:
                    Vector3 start = ((Vector3[])a)[0];
                    var points = (Vector3[])b;
                    Vector3 Point(int i) => i == 0 ? start : o.relative ? start + points[i - 1] : points[i - 1];
                    float f = Math.Clamp(p, 0, 1) * points.Length;
                    int k = Math.Min((int)f, points.Length - 1);
                    return Mix(start, Mix(Point(k), Point(k + 1), f - k, false, 0), 1, o.snapping, (int)o.axisConstraint);
                default: return Mix(a, b, p, false, 0);
            }
        }

        // Interpolates the components of a value; with a mask only the components of its bits move.
        static object Mix(object a, object b, float p, bool snapping, int mask)
        {
            float[] x = Components(a), y = Components(b);
            for (int i = 0; i < x.Length; i++)
                if (mask == 0 || (mask >> i & 1) != 0)
                {
                    x[i] = x[i] * (1 - p) + y[i] * p;
                    if (snapping) x[i] = MathF.Round(x[i]);
                }
            switch (a)
            {
                case float _: return x[0];
                case Vector2 _: return new Vector2(x[0], x[1]);
                case Vector3 _: return new Vector3(x[0], x[1], x[2]);
                case Vector4 _: return new Vector4(x[0], x[1], x[2], x[3]);
                case Color _: return new Color(x[0], x[1], x[2], x[3]);
                case Color2 _: return new Color2(new Color(x[0], x[1], x[2], x[3]), new Color(x[4], x[5], x[6], x[7]));
                default: return new Rect(x[0], x[1], x[2], x[3]);
            }
        }

        static float[] Components(object v)
        {
            switch (v)
            {
                case float f: return new[] { f };
                case Vector2 w: return new[] { w.x, w.y };
                case Vector3 w: return new[] { w.x, w.y, w.z };
                case Vector4 w: return new[] { w.x, w.y, w.z, w.w };
                case Color c: return new[] { c.r, c.g, c.b, c.a };
                case Color2 c: return new[] { c.ca.r, c.ca.g, c.ca.b, c.ca.a, c.cb.r, c.cb.g, c.cb.b, c.cb.a };
                default: var r = (Rect)v; return new[] { r.x, r.y, r.width, r.height };
            }
        }

        // Reveals the end text from the left; the rest shows the start text, or random characters when scrambling.
        static string Reveal(string from, string to, float p, StringOptions options)
        {
            int n = (int)MathF.Round(to.Length * Math.Clamp(p, 0, 1));
            if (n == to.Length) return to;
            if (options.scrambleMode == ScrambleMode.None) return to.Substring(0, n) + (n < from.Length ? from.Substring(n) : "");
            var chars = options.scrambleMode == ScrambleMode.Custom ? options.scrambleChars : "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var text = to.Substring(0, n).ToCharArray();
            Array.Resize(ref text, to.Length);
            for (int i = n; i < text.Length; i++) text[i] = chars[UnityEngine.Random.Range(0, chars.Length)];
            return new string(text);
        }
    }
}

// Stand-in for DOTween (DG.Tweening): the shortcut tweens the scripts call, run linearly each frame by a hidden component.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    // Accepted; every tween runs linearly.
    public enum Ease { Linear, OutQuart, InOutBack, InOutFlash }

    public class Tweener
    {
        internal object id;                          // what the shortcut was called on (DOKill matches it)
        internal UnityEngine.Object life;            // the tween dies when this is destroyed
        internal Func<Action<float>> setup;          // captures the start value, returns the setter for progress 0..1
        internal Action<float> apply;
        internal float duration, delay, elapsed, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool started, killed;

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            // Tweens that never call SetEase also run linearly here, while DOTween's default ease
            // is OutQuad.
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Advances by dt; returns false once the tween is over.
        internal bool Step(float dt)
        {
            if (killed || life == null)
            {
                return false;
            }
            if (!started)
            {
                elapsed += dt;
                if (elapsed < delay)
                {
                    return true;
                }
                started = true;
                apply = setup();
                dt = elapsed - delay;
            }
            position += dt;
            int done = duration > 0 ? (int)Math.Floor(position / duration) : int.MaxValue;
            if (loops > 0 && done >= loops)
            {
                Complete();
                return false;
            }
            float t = (position - done * duration) / duration;
            apply(loopType == LoopType.Yoyo && done % 2 == 1 ? 1 - t : t);
            return true;
        }

        // Puts the value where the last loop ends and calls OnComplete.
        internal void Complete()
        {
            if (apply == null)
            {
                apply = setup();
            }
            killed = true;
            int last = loops > 0 ? loops - 1 : 0;
            apply(loopType == LoopType.Yoyo && last % 2 == 1 ? 0 : 1);
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    // The hidden object that runs every live tween each frame.
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(object id, UnityEngine.Object life, float duration, Func<Action<float>> setup)
        {
            if (instance == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            Tweener t = new Tweener { id = id, life = life, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        internal static int Kill(object id)
        {
            int n = 0;
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.id == id && !t.killed)
                {
                    n++;
                    tweens.Remove(t);
                    t.killed = true;
                }
            }
            return n;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tweener t in tweens.ToArray())
            {
                bool alive;
                try
                {
                    alive = t.Step(dt);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message + " (" + e.GetType().Name + ")");
                    alive = false;
                }
                if (!alive)
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        static Vector3 With(Vector3 v, int axis, float f)
        {
            if (axis == 0) v.x = f; else if (axis == 1) v.y = f; else v.z = f;
            return v;
        }

        static Tweener LocalMove(Transform t, int axis, float end, float duration)
        {
            return DOTweenComponent.Add(t, t.gameObject, duration, () =>
            {
                float s = Get(t.localPosition, axis);
                return k => t.localPosition = With(t.localPosition, axis, Mathf.Lerp(s, end, k));
            });
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) { return LocalMove(t, 0, end, duration); }
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) { return LocalMove(t, 1, end, duration); }
        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration) { return LocalMove(t, 2, end, duration); }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            return DOTweenComponent.Add(t, t.gameObject, duration, () =>
            {
                Vector3 s = t.position;
                return k => t.position = Vector3.Lerp(s, end, k);
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return DOTweenComponent.Add(t, t.gameObject, duration, () =>
            {
                Vector3 s = t.localScale;
                return k => t.localScale = Vector3.Lerp(s, end, k);
            });
        }

        // Each angle takes the short way round, as RotateMode.Fast does.
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration)
        {
            return DOTweenComponent.Add(t, t.gameObject, duration, () =>
            {
                Vector3 s = t.localEulerAngles;
                Vector3 e = new Vector3(s.x + Mathf.DeltaAngle(s.x, end.x), s.y + Mathf.DeltaAngle(s.y, end.y), s.z + Mathf.DeltaAngle(s.z, end.z));
                return k => t.localEulerAngles = Vector3.Lerp(s, e, k);
            });
        }

        public static Tweener DOFade(this Image image, float end, float duration)
        {
            return DOTweenComponent.Add(image, image.gameObject, duration, () =>
            {
                float s = image.color.a;
                return k => { Color c = image.color; c.a = Mathf.Lerp(s, end, k); image.color = c; };
            });
        }

        public static Tweener DOFade(this SpriteRenderer sprite, float end, float duration)
        {
            return DOTweenComponent.Add(sprite, sprite.gameObject, duration, () =>
            {
                float s = sprite.color.a;
                return k => { Color c = sprite.color; c.a = Mathf.Lerp(s, end, k); sprite.color = c; };
            });
        }

        public static Tweener DOColor(this Material material, Color end, float duration)
        {
            return DOTweenComponent.Add(material, material, duration, () =>
            {
                Color s = material.color;
                return k => material.color = Color.Lerp(s, end, k);
            });
        }

        // Kills the tweens started on this component where they stand (every caller passes complete = false).
        public static int DOKill(this Component target, bool complete = false)
        {
            // The complete argument is not used here, so the tweens only stop where they are. With
            // true, DOTween first sends them to their end values and fires OnComplete.
            return DOTweenComponent.Kill(target);
        }
    }
}

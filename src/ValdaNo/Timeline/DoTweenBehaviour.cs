/*
 * Drives DOTween tweens from Unity Timeline time. Each Bind overload builds a paused, manually
 * updated tween of length 1 from a start value to an end value. ProcessFrame then seeks every
 * bound tween to the clip's normalized time and passes the tweened values to the stored callbacks,
 * with the track's bound object as the subject. Each value kind (float, Vector3, Vector4, Color)
 * has its own callback, field and tween, so one behaviour can carry several, and kinds that were
 * never bound stay null and are skipped. Bind must run before frames are processed, and stopping
 * the graph or destroying the playable kills the tweens.
 */
namespace ValdaNo.Timeline
{
    using System;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Playables;
    using UnityEngine.Timeline;
    using UnityEngine.UI;
    using Object = UnityEngine.Object;

    public class DoTweenBehaviour<T> : PlayableBehaviour
    {
        #region HELPER

        /// <summary>
        /// Public and optional: when set, its duration is the denominator for progress in
        /// ProcessFrame; otherwise the playable's own duration is used.
        /// </summary>
        public TimelineClip clip;
        private Action<T, float> onFloatUpdate;
        private Action<T, Vector3> onVector3Update;
        private Action<T, Vector4> onVector4Update;
        private Action<T, Color> onColorUpdate;
        /// <summary>
        /// Each value field starts at the bound from value, is written by its tween's setter during
        /// Goto, and is read back in Update.
        /// </summary>
        private float floatValue;
        private Vector3 vector3Value;
        private Vector4 vector4Value;
        private Color colorValue;

        private Tween floatTween;
        private Tween vector3Tween;
        private Tween vector4Tween;
        private Tween colorTween;

        /// <summary>
        /// Passed to SetId on every tween; nothing shown here changes it from 0.
        /// </summary>
        private int id = 0;

        #endregion

        #region BIND

        public void Bind(float from, float to, Action<T, float> onUpdate, Ease ease, GameObject owner)
        {
            onFloatUpdate = onUpdate;
            floatValue = from;
            // The tween lasts 1 second, so a 0..1 progress maps directly onto its timeline.
            // Turning auto-kill off keeps it alive after it reaches the end, so scrubbing
            // backwards still works. Manual update stops DOTween's own loop from advancing it
            // between frames.
            floatTween = DOTween.To(() => floatValue, f => floatValue = f, to, 1f)
                                .SetEase(ease)
                                .SetAutoKill(false)
                                .SetUpdate(UpdateType.Manual)
                                .SetId(id);
            // The target is set only when an owner GameObject is supplied.
            if (owner != null)
                floatTween.SetTarget(owner);
        }

        public void Bind(Vector3 from, Vector3 to, Action<T, Vector3> onUpdate, Ease ease, GameObject owner)
        {
            onVector3Update = onUpdate;
            vector3Value = from;
            vector3Tween = DOTween.To(() => vector3Value, f => vector3Value = f, to, 1f)
                                .SetEase(ease)
                                .SetAutoKill(false)
                                .SetUpdate(UpdateType.Manual)
                                .SetId(id);
            if (owner != null)
                vector3Tween.SetTarget(owner);
        }

        public void Bind(Vector4 from, Vector4 to, Action<T, Vector4> onUpdate, Ease ease, GameObject owner)
        {
            onVector4Update = onUpdate;
            vector4Value = from;
            vector4Tween = DOTween.To(() => vector4Value, f => vector4Value = f, to, 1f)
                                .SetEase(ease)
                                .SetAutoKill(false)
                                .SetUpdate(UpdateType.Manual)
                                .SetId(id);
            if (owner != null)
                vector4Tween.SetTarget(owner);
        }

        public void Bind(Color from, Color to, Action<T, Color> onUpdate, Ease ease, GameObject owner)
        {
            onColorUpdate = onUpdate;
            colorValue = from;
            colorTween = DOTween.To(() => colorValue, f => colorValue = f, to, 1f)
                                .SetEase(ease)
                                .SetAutoKill(false)
                                .SetUpdate(UpdateType.Manual)
                                .SetId(id);
            if (owner != null)
                colorTween.SetTarget(owner);
        }

        #endregion

        #region CALLBACKS

        /// <summary>
        /// Both teardown callbacks kill all four tweens; the null checks cover kinds that were
        /// never bound.
        /// </summary>
        public override void OnPlayableDestroy(Playable playable)
        {
            floatTween?.Kill();
            vector3Tween?.Kill();
            vector4Tween?.Kill();
            colorTween?.Kill();
        }

        public override void OnGraphStop(Playable playable)
        {
            floatTween?.Kill();
            vector3Tween?.Kill();
            vector4Tween?.Kill();
            colorTween?.Kill();
        }

        public override void ProcessFrame(Playable playable, FrameData info, object data)
        {
            // Example: a 2 s clip at local time 0.5 s gives progress 0.25, so each tween is
            // evaluated at a quarter of its eased path.
            double duration = clip?.duration ?? playable.GetDuration();
            float progress = (float)(playable.GetTime() / duration);
            // With andPlay false, Goto only evaluates the tween at that position and does not
            // start playback.
            floatTween?.Goto(progress, false);
            vector3Tween?.Goto(progress, false);
            vector4Tween?.Goto(progress, false);
            colorTween?.Goto(progress, false);

            // The type test also fails for null, so an unbound track logs an error and skips the
            // callbacks, even though the tweens were already moved above.
            if (data is not T)
            {
                PlayableDirector playableDirector = playable.GetGraph().GetResolver() as PlayableDirector;
                Debug.LogError($"Cast failed in {playableDirector?.gameObject.FullPath()}: {(data as Object)?.name} - {data?.GetType()} is not {typeof(T)} in {clip?.asset}");
                return;
            }
            Update((T)data);
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// Callbacks run in a fixed order: float, Vector3, Vector4, Color. Only those set by Bind
        /// are invoked.
        /// </summary>
        private void Update(T subject)
        {
            if (subject == null)
                return;

            onFloatUpdate?.Invoke(subject, floatValue);
            onVector3Update?.Invoke(subject, vector3Value);
            onVector4Update?.Invoke(subject, vector4Value);
            onColorUpdate?.Invoke(subject, colorValue);
        }

        /// <summary>
        /// Walks up the parent chain to the root, prepending each name with a slash; for an object
        /// B under A it returns "/A/B".
        /// </summary>
        public static string Path(GameObject obj)
        {
            string s = "/" + obj.name;
            while (obj.transform.parent != null)
            {
                obj = obj.transform.parent.gameObject;
                s = "/" + obj.name + s;
            }
            return s;
        }

        #endregion
    }
}

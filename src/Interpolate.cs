/*
 * Tweens a transform's scale, position or Euler angles, or a UI graphic's color, from one value to
 * another over a duration in real seconds, each on a coroutine run by the shared CommonMono
 * instance. Constructing an object starts its tween at once; isRunning tells whether the coroutine
 * handle is still held, and Stop ends the tween early. Each frame's progress is the AnimationCurve
 * evaluated at elapsed time over duration, and the exact target is written when time runs out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Interpolate
{
    public class Scale
    {

        /// <summary>
        /// Handle of the running coroutine, cleared when the tween finishes or is stopped;
        /// isRunning depends only on it being non-null.
        /// </summary>
        Coroutine cr;

        /// <summary>
        /// Default linear curve from (0,0) to (1,1), so progress equals elapsed over duration
        /// unless animCurve replaces it.
        /// </summary>
        public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        public Scale(Transform transform, Vector3 from, Vector3 to, float duration, AnimationCurve animCurve = null)
        {
            if (animCurve != null)
            {
                curve = animCurve;
            }

            // StartCoroutine runs the tween up to its first yield before returning, so the
            // transform already holds the value for curve time 0, which is from with the default
            // curve, when the constructor ends.
            cr = CommonMono.instance.StartCoroutine(Interpolation(transform, from, to, duration));
            // A duration of 0 or less ends the tween inside StartCoroutine, before its handle is
            // stored, so no handle is kept then.
            if (duration <= 0)
                cr = null;
        }
        
        /// <summary>
        /// True from construction until the tween writes its final value or Stop is called.
        /// </summary>
        public bool isRunning
        {
            get { return cr != null; }
        }

        /// <summary>
        /// Stops all parallal transition
        /// </summary>
        public void Stop()
        {
            // Stopping leaves the scale wherever the last frame put it; the target is not applied.
            if (cr != null)
                CommonMono.instance.StopCoroutine(cr);
            cr = null;
        }


        IEnumerator Interpolation(Transform transform, Vector3 from, Vector3 to, float duration)
        {
            float t = 0.0f;
            float deltaTime = 0.0f;
            // Timing uses realtimeSinceStartup instead of Time.deltaTime, so the tween keeps its
            // pace when timeScale is 0 or changed.
            float realTimeLastFrame = Time.realtimeSinceStartup;
            while (t < duration)
            {
                // Delta is measured from the previous resume, so the first pass, in the same frame
                // as the start, adds about 0.
                deltaTime = Time.realtimeSinceStartup - realTimeLastFrame;
                realTimeLastFrame = Time.realtimeSinceStartup;

                t += deltaTime;
                // On the last frame t can pass duration, for example t 0.52 with duration 0.5
                // evaluates the curve at 1.04; Vector3.Lerp clamps its factor to 0..1, so a curve
                // that overshoots above 1 stops at to.
                transform.localScale = Vector3.Lerp(from, to, curve.Evaluate((t / duration) * 1f));
                yield return null;
            }
            // Snaps to the exact target, since the last frame's curve value need not be exactly 1.
            transform.localScale = to;

            // Clearing cr here is what turns isRunning false after a natural finish.
            cr = null;
        }
    }

    public class Position
    {
        Coroutine cr;

        public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        /// <summary>
        /// local selects localPosition, relative to the parent, over world position for every frame
        /// and for the final write, so from and to must be given in that same space.
        /// </summary>
        public Position(Transform transform, Vector3 from, Vector3 to, float duration, bool local=false, AnimationCurve animCurve=null)
        {
            if(animCurve!=null)
            {
                this.curve = animCurve;
            }
            this.cr = CommonMono.instance.StartCoroutine(Interpolation(transform, from, to, duration, local));
            // As in Scale, a duration of 0 or less has already ended the tween.
            if (duration <= 0)
                cr = null;
        }
        
        public bool isRunning
        {
            get
            {
                return cr != null;
            }
        }
        /// <summary>
        /// Stops all parallal transition
        /// </summary>
        public void Stop()
        {
            // As in Scale, stopping leaves the position at the last frame's value.
            if (cr != null)
                CommonMono.instance.StopCoroutine(cr);
            cr = null;
        }

        IEnumerator Interpolation(Transform transform, Vector3 from, Vector3 to, float duration, bool local=false)
        {
            float t = 0.0f;
            float deltaTime = 0.0f;
            float realTimeLastFrame = Time.realtimeSinceStartup;
            while (t < duration)
            {
                deltaTime = Time.realtimeSinceStartup - realTimeLastFrame;
                realTimeLastFrame = Time.realtimeSinceStartup;

                t += deltaTime;
                if (local)
                {
                    transform.localPosition = Vector3.Lerp(from, to, curve.Evaluate((t / duration) * 1f));
                }
                else
                {
                    transform.position = Vector3.Lerp(from, to, curve.Evaluate((t / duration) * 1f));
                }
                yield return null;
            }

            // The final write uses the same space, local or world, as the frames did.
            if (local)
                transform.localPosition = to;
            else
                transform.position = to;

            cr = null;
        }


    }

    /// <summary>
    /// No curve parameter here; curve is public and read on every frame, so replacing it after
    /// construction changes each frame after the first, which has already used the default.
    /// </summary>
    public class Eulers
    {
        Coroutine cr;

        public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        public Eulers(Transform transform, Vector3 from, Vector3 to, float duration, bool local = false)
        {
            this.cr = CommonMono.instance.StartCoroutine(Interpolation(transform, from, to, duration, local));
            // As in Scale, a duration of 0 or less has already ended the tween.
            if (duration <= 0)
                cr = null;
        }

        public bool isRunning
        {
            get
            {
                return cr != null;
            }
        }
        /// <summary>
        /// Stops all parallal transition
        /// </summary>
        public void Stop()
        {
            if (cr != null)
                CommonMono.instance.StopCoroutine(cr);
            cr = null;
        }

        IEnumerator Interpolation(Transform transform, Vector3 from, Vector3 to, float duration, bool local = false)
        {
            float t = 0.0f;
            float deltaTime = 0.0f;
            float realTimeLastFrame = Time.realtimeSinceStartup;
            while (t < duration)
            {
                deltaTime = Time.realtimeSinceStartup - realTimeLastFrame;
                realTimeLastFrame = Time.realtimeSinceStartup;

                t += deltaTime;
                if (local)
                {
                    // Angles are lerped component by component as plain numbers, so going from 350
                    // to 10 turns back 340 degrees through 180 rather than 20 degrees forward.
                    transform.localEulerAngles = Vector3.Lerp(from, to, curve.Evaluate((t / duration) * 1f));
                }
                else
                {
                    transform.eulerAngles = Vector3.Lerp(from, to, curve.Evaluate((t / duration) * 1f));
                }
                yield return null;
            }

            if (local)
                transform.localEulerAngles = to;
            else
                transform.eulerAngles = to;

            cr = null;
        }


    }

    public class UIGraphicColor
    {
        Coroutine cr;

        /// <summary>
        /// Static, so one curve is shared by every color tween, and changing it alters all of them,
        /// including those in progress.
        /// </summary>
        public static AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        public UIGraphicColor(MaskableGraphic graphic, Color from, Color to, float duration)
        {
            cr = CommonMono.instance.StartCoroutine(Interpolation(graphic, from, to, duration));
            // As in Scale, a duration of 0 or less has already ended the tween.
            if (duration <= 0)
                cr = null;
        }

        public bool isRunning
        {
            get { return cr != null; }
        }

        /// <summary>
        /// Stops all parallal transition
        /// </summary>
        public void Stop()
        {
            if (cr != null)
                CommonMono.instance.StopCoroutine(cr);
            cr = null;
        }


        IEnumerator Interpolation(MaskableGraphic graphic, Color from, Color to, float duration)
        {
            float t = 0.0f;
            float deltaTime = 0.0f;
            float realTimeLastFrame = Time.realtimeSinceStartup;
            while (t < duration)
            {
                deltaTime = Time.realtimeSinceStartup - realTimeLastFrame;
                realTimeLastFrame = Time.realtimeSinceStartup;

                t += deltaTime;
                // Color.Lerp also clamps its factor to 0..1 and blends alpha along with RGB.
                graphic.color = Color.Lerp(from, to, curve.Evaluate((t / duration) * 1f));
                yield return null;
            }
            // Ends on the exact target color, as the other tweens do.
            graphic.color = to;

            cr = null;
        }
    }
}

/*
 * Static helpers that animate values over time as coroutines. Each one reads a start value, then
 * every frame adds Time.deltaTime times the shared Speed to an elapsed counter and writes a blend
 * toward a target. At the end it snaps to that target. Position, scale and rotation use local
 * transform values, the colour and alpha helpers use Image, Text or SpriteRenderer, and
 * AnimateShader sets floats through a material property block. An optional curve delegate reshapes
 * the 0-to-1 progress before the blend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Timers;

public static class AnimationManager {

    /// <summary>
    /// Time multiplier read by every timed helper here: 2 halves each duration, 0.5 doubles it, and
    /// 0 keeps elapsed time from growing, so those loops never finish.
    /// </summary>
    public static float Speed = 1;

    //-----Fake curves------

    public static float Sqrt2(float t) {
        // Two square roots give the fourth root, so 0.0625 maps to 0.5; the output rises fast
        // early and flattens near 1.
        return Mathf.Sqrt(Mathf.Sqrt(t));
    }

    public static float Sqrt4(float t) {
        // Nesting Sqrt2 twice gives the sixteenth root, which climbs toward 1 even faster.
        return Sqrt2(Sqrt2(t));
    }

    /// <summary>
    /// Ease-in curves where higher powers start slower: at t = 0.5, Pow2 gives 0.25, Pow3 0.125 and
    /// Pow4 0.0625.
    /// </summary>
    public static float Pow2(float t) {
        return t * t;
    }

    public static float Pow3(float t) {
        return t * t * t;
    }

    public static float Pow4(float t) {
        return t * t * t * t;
    }

    public static float Sin(float t) {
        // Goes from 0 up to 1 at t = 0.5 and back to 0, so as a blend weight it heads out and
        // returns, though the helpers still snap to the destination at the end.
        return Mathf.Sin(t * Mathf.PI);
    }

    public static float SinFxd(float t) {
        // Maps t through a half sine from -PI/2 to PI/2 and rescales -1..1 to 0..1; 0, 0.5 and 1
        // stay fixed, with easing at both ends.
        return Mathf.Sin(Mathf.Lerp(-Mathf.PI / 2, Mathf.PI / 2, t)) * 0.5f + 0.5f;
    }

    public static float Cos(float t) {
        // Runs from 1 at t = 0 to -1 at t = 1, so as a blend weight it starts at the destination
        // and ends mirrored past the start.
        return Mathf.Cos(t * Mathf.PI);
    }

    public static FCurveDelegate Invert(FCurveDelegate fCurve) {
        // Reads the given curve backwards: Invert(Pow2) at t = 0.25 returns 0.5625.
        return (float t) => fCurve(1 - t);
    }

    //----Worldspace and screenspace----

    public static IEnumerator MoveToPosition(GameObject mover, float time, Vector3 destination) {

        // The start is captured once, so any other movement of the object during the animation is
        // overwritten each frame.
        var moverT = mover.transform;
        float elapsedTime = 0;

        Vector3 position = moverT.localPosition;
        while (elapsedTime < time) {

            // Yielding before the first write leaves the object at its start for one frame; a time
            // of zero or less skips the loop and snaps at once.
            yield return null;

            elapsedTime += Time.deltaTime * Speed;
            // Linear blend by progress elapsed/time: with time 2 and elapsed 0.5 the object sits a
            // quarter of the way along.
            moverT.localPosition = (elapsedTime / time) * destination + (1 - elapsedTime / time) * position;
        }

        // The last pass can use progress above 1; this write, in the same frame, replaces that
        // with the exact destination.
        moverT.localPosition = destination;
    }

    public static IEnumerator MoveToPosition(GameObject mover, float time, Vector3 destination, FCurveDelegate fcurve) {

        float elapsedTime = 0;

        Vector3 position = mover.transform.localPosition;
        while (elapsedTime < time) {

            yield return null;

            elapsedTime += Time.deltaTime * Speed;
            // The curve value replaces linear progress as the weight, so a curve that leaves 0..1
            // overshoots or reverses the move.
            mover.transform.localPosition = fcurve(elapsedTime / time) * destination + (1 - fcurve(elapsedTime / time)) * position;
        }

        mover.transform.localPosition = destination;
    }

    public static IEnumerator SetToScale(GameObject mover, float time, Vector3 destination) {

        float elapsedTime = 0;

        Vector3 startScale = mover.transform.localScale;
        while (elapsedTime < time) {

            yield return null;

            elapsedTime += Time.deltaTime * Speed;
            mover.transform.localScale = (elapsedTime / time) * destination + (1 - elapsedTime / time) * startScale;
        }

        mover.transform.localScale = destination;
    }

    public static IEnumerator SetToScale(GameObject mover, float time, Vector3 destination, FCurveDelegate fCurve) {

        float elapsedTime = 0;

        Vector3 startScale = mover.transform.localScale;
        while (elapsedTime < time) {

            yield return null;

            elapsedTime += Time.deltaTime * Speed;

            mover.transform.localScale = fCurve(elapsedTime / time) * destination + (1 - fCurve(elapsedTime / time)) * startScale;
        }

        mover.transform.localScale = destination;
    }

    public static IEnumerator SetToRotation(GameObject mover, float time, Vector3 destination) {

        float elapsedTime = 0;

        Vector3 startAngles = mover.transform.localEulerAngles;
        Vector3 offset = Vector3.zero;
        // A z gap over 180 degrees interpolates with both ends shifted by 180 and wrapped, and adds
        // 180 back when applying: 350 to 10 becomes 170 to 190.
        if (startAngles.z - destination.z > 180 || startAngles.z - destination.z < -180) {
            startAngles.z = (startAngles.z + 180) % 360;
            destination.z = (destination.z + 180) % 360;
            offset.z = 180;
        }
        while (elapsedTime < time) {

            yield return null;

            elapsedTime += Time.deltaTime * Speed;
            // Only z gets the wrap; x and y blend as plain numbers, so 350 to 10 on x sweeps
            // through 180.
            mover.transform.localEulerAngles = (elapsedTime / time) * destination + (1 - elapsedTime / time) * startAngles + offset;
        }

        // Adding the offset turns the wrapped 190 into 370, which as an angle equals 10.
        mover.transform.localEulerAngles = destination + offset;
    }

    public static IEnumerator SetToRotation(GameObject mover, float time, Vector3 destination, FCurveDelegate fCurve) {

        float elapsedTime = 0;

        Vector3 startAngles = mover.transform.localEulerAngles;
        Vector3 offset = Vector3.zero;
        if (startAngles.z - destination.z > 180 || startAngles.z - destination.z < -180) {
            // Wraps as the overload without a curve does; 350 to 10 becomes 170 to 190.
            startAngles.z = (startAngles.z + 180) % 360;
            destination.z = (destination.z + 180) % 360;
            offset.z = 180;
        }
        while (elapsedTime < time) {

            yield return null;

            elapsedTime += Time.deltaTime * Speed;

            mover.transform.localEulerAngles = fCurve(elapsedTime / time) * destination + (1 - fCurve(elapsedTime / time)) * startAngles + offset;
        }

        mover.transform.localEulerAngles = destination + offset;
    }

    // ---- Sprite ----

    public static IEnumerator SetToColor(Image faderT, float time, Color destination) {

        // The starting colour is kept apart from the working copy so every frame blends from the
        // same origin; Mathf.Lerp clamps progress to 0..1.
        Color currColor = faderT.color;
        Color startingColor = currColor;

        float elapsedTime = 0;

        // Unlike the transform helpers, these loops write before yielding, so the start shows on
        // the first frame, and use <= so a pass can run at elapsed equal to time.
        while (elapsedTime <= time) {
            currColor.r = Mathf.Lerp(startingColor.r, destination.r, elapsedTime / time);
            currColor.g = Mathf.Lerp(startingColor.g, destination.g, elapsedTime / time);
            currColor.b = Mathf.Lerp(startingColor.b, destination.b, elapsedTime / time);
            currColor.a = Mathf.Lerp(startingColor.a, destination.a, elapsedTime / time);
            faderT.color = currColor;
            yield return null;
            elapsedTime += Time.deltaTime * Speed;
        }

        faderT.color = destination;
    }

    public static IEnumerator Fade(GameObject fader, float time) {

        // Needs an Image on the object; RGB is kept and only alpha drops to zero.
        Image faderT = fader.GetComponent<Image>();
        Color currColor = faderT.color;
        float startingAlpha = currColor.a;

        float elapsedTime = 0;
        while (elapsedTime <= time) {
            currColor.a = Mathf.Lerp(startingAlpha, 0, elapsedTime / time);
            faderT.color = currColor;
            yield return null;
            elapsedTime += Time.deltaTime * Speed;
        }

        currColor.a = 0;
        faderT.color = currColor;
    }

    public static IEnumerator FadeText(Text fader, float time) {

        Color currColor = fader.color;
        float startingAlpha = currColor.a;

        float elapsedTime = 0;
        while (elapsedTime <= time) {
            currColor.a = Mathf.Lerp(startingAlpha, 0, elapsedTime / time);
            fader.color = currColor;
            yield return null;
            elapsedTime += Time.deltaTime * Speed;
        }

        currColor.a = 0;
        fader.color = currColor;
    }

    /// <summary>
    /// Blends from the current alpha to the given one, so it also fades out when alpha is lower.
    /// </summary>
    public static IEnumerator FadeIn(Image fader, float time, float alpha) {

        Color currColor = fader.color;
        float startingAlpha = currColor.a;

        float elapsedTime = 0;
        while (elapsedTime <= time) {
            currColor.a = Mathf.Lerp(startingAlpha, alpha, elapsedTime / time);
            fader.color = currColor;
            yield return null;
            elapsedTime += Time.deltaTime * Speed;
        }

        currColor.a = alpha;
        fader.color = currColor;
    }

    public static IEnumerator FadeIn(SpriteRenderer fader, float time, float alpha) {

        Color currColor = fader.color;
        float startingAlpha = currColor.a;

        float elapsedTime = 0;
        while (elapsedTime <= time) {
            currColor.a = Mathf.Lerp(startingAlpha, alpha, elapsedTime / time);
            fader.color = currColor;
            yield return null;
            elapsedTime += Time.deltaTime * Speed;
        }

        currColor.a = alpha;
        fader.color = currColor;
    }

    /// <summary>
    /// Starts from startingAlpha rather than the current alpha, so the image jumps to it on the
    /// first frame.
    /// </summary>
    public static IEnumerator FadeIn(Image fader, float time, float startingAlpha, float targetAlpha) {

        Color currColor = fader.color;

        float elapsedTime = 0;
        while (elapsedTime <= time) {
            currColor.a = Mathf.Lerp(startingAlpha, targetAlpha, elapsedTime / time);
            fader.color = currColor;
            yield return null;
            elapsedTime += Time.deltaTime * Speed;
        }

        currColor.a = targetAlpha;
        fader.color = currColor;
    }

    public static IEnumerator AnimateShader(GameObject fader, float time, string[] keys, float[] startValues, float[] endValues) {

        // Sized from startValues, so endValues must be at least this long, and keys no longer,
        // because SetProperties indexes values by each key.
        float[] currentValues = new float[startValues.Length];

        float elapsedTime = 0;
        while (elapsedTime <= time) {
            for (int i = 0; i < currentValues.Length; i++) {
                currentValues[i] = Mathf.Lerp(startValues[i], endValues[i], elapsedTime / time);
            }
            SetProperties(fader, keys, currentValues);
            yield return null;
            elapsedTime += Time.deltaTime * Speed;
        }

        SetProperties(fader, keys, endValues);
    }

    public static void SetProperties(GameObject obj, string[] keys, float[] values) {
        // Reads the renderer's existing block first so properties not named in keys keep their
        // values; obj needs a SpriteRenderer.
        MaterialPropertyBlock props = new MaterialPropertyBlock();
        obj.GetComponent<SpriteRenderer>().GetPropertyBlock(props);
        for (int i = 0; i < keys.Length; i++) {
            props.AddFloat(keys[i], values[i]);
        }
        obj.GetComponent<SpriteRenderer>().SetPropertyBlock(props);
    }

    //------Misc------

    public static IEnumerator Wait(float time) {
        // A delay that honours Speed, which WaitForSeconds does not.
        float elapsedTime = 0;

        while (elapsedTime < time) {

            yield return null;

            elapsedTime += Time.deltaTime * Speed;
        }
    }

}

/*
 * Fades the material color of a GUI element's renderer from one color to another, optionally back
 * again, and reports each stage to a handler. startFade stores the colors, timing, delay and
 * handler in fields, then starts the doFade coroutine, which reads those fields frame by frame.
 * The coroutine shows the element, waits the optional delay, sends STATUS_FADE0, lerps forward,
 * sends STATUS_FADE1, lerps back when reversing, sends STATUS_FADE_DONE and hides the element.
 */
using UnityEngine;
using System.Collections;

public class GuiFader : MonoBehaviour {

    /// <summary>
    /// Status codes passed to the handler, listed in the order the coroutine sends them.
    /// </summary>
    public static int STATUS_FADE0 = 0;
    public static int STATUS_FADE1 = 1;
    public static int STATUS_FADE_DONE = 2;

    /// <summary>
    /// When null, the coroutine sends no status callbacks.
    /// </summary>
    protected FadeStatusHandler notifyFadeStatus = null;
    protected float delayFadeStart = 0f;

    /// <summary>
    /// Seconds for one leg of the fade, which is half the total when the fade reverses.
    /// </summary>
    protected float fadeTime = 0f;
    protected Color c1 = new Color(1f, 1f, 1f, 0f);
    protected Color c2 = new Color(1f, 1f, 1f, 1f);
    protected bool reverseFade = true;

    public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, FadeStatusHandler handler) {
        startFade(color1, color2, totalTime, doReverseFade, handler, 0f);
    }

    public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, FadeStatusHandler handler, float delayFadeStart) {
        c1 = color1;
        c2 = color2;
        reverseFade = doReverseFade;
        notifyFadeStatus = handler;
        this.delayFadeStart = delayFadeStart;
        // A reversing fade splits the total evenly, so a totalTime of 2 gives 1 second forward and
        // 1 second back.
        if (reverseFade) {
            fadeTime = totalTime * .5f;
        } else {
            fadeTime = totalTime;
        }
        if (renderer != null) renderer.material.color = c1;
        StartCoroutine(doFade());
    }

    private IEnumerator doFade() {
        // Polls once per frame until a renderer exists, because every later step writes to its
        // material.
        while (renderer == null) {
            yield return null;
        }
        renderer.material.color = c1;
        float currentTime = 0f;
        bool done = false;
        SimpleGUIElement elem = gameObject.GetComponent<SimpleGUIElement>();
        elem.show(true);
        if (delayFadeStart > 0f) {
            yield return new WaitForSeconds(delayFadeStart);
        }
        if (notifyFadeStatus != null) {
            notifyFadeStatus(STATUS_FADE0);
            // The handler gets one frame after FADE0 before the color starts to change.
            yield return null;
        }
        while (!done) {
            currentTime += Time.deltaTime;
            float t = (currentTime / fadeTime);
            // The clamp makes the last frame land exactly on the end color; with fadeTime 0.5 and
            // 0.2-second frames, t runs 0.4, then 0.8, then 1.2, which is clamped to 1.
            if (t >= 1f) {
                t = 1f;
                done = true;
            }
            renderer.material.color = Color.Lerp(c1, c2, t);
            yield return null;
        }
        if (notifyFadeStatus != null) {
            notifyFadeStatus(STATUS_FADE1);
            yield return null;
        }
        yield return null;
        // Without a reverse leg, the color stays at c2 and the coroutine only waits one more
        // frame.
        if (!reverseFade) {
            yield return null;
        } else {
            currentTime = 0f;
            done = false;
            while (!done) {
                currentTime += Time.deltaTime;
                float t = (currentTime / fadeTime);
                if (t >= 1f) {
                    t = 1f;
                    done = true;
                }
                renderer.material.color = Color.Lerp(c2, c1, t);
                yield return null;
            }
        }
        if (notifyFadeStatus != null) {
            notifyFadeStatus(STATUS_FADE_DONE);
        }
        elem.hide(true);
    }

}

/*
 * Shakes the object around a target that changes by random offsets. Each pulse lasts
 * pulseDuration, and its strength fades from pulsePower to zero. Once pulse numPulses has
 * finished, the component removes itself, so a numPulses of 3 gives four pulses.
 */
using UnityEngine;

public class TransformShaker : MonoBehaviour
{
    public int numPulses = 3;
    public float pulseDuration = 1.0f;
    public float pulsePower = 0.05f;

    protected int currentPulse;
    protected float timeElapsed;
    protected float currentPower;
    protected float timeNextInterval;
    protected float updateInterval;
    protected Vector3 startPos;
    protected Transform myTransform;
    protected Vector3 targetPos;
    protected bool useCurrentPos;


    void Start()
    {
        myTransform = transform;
        startPos = myTransform.position;
        targetPos = startPos;
        reset();
    }

    protected void reset()
    {
        timeElapsed = 0;
        currentPower = pulsePower;
        timeNextInterval = 0;
    }

    void LateUpdate()
    {
        if (currentPulse > numPulses)
        {
            // Only this component is destroyed; the object stays wherever the easing last left it.
            GameObject.Destroy(this);
            return;
        }

        if (Time.time > timeNextInterval)
        {
            updatePulse();
            // A new random target is picked whenever Time.time passes timeNextInterval; with
            // updateInterval at 0, that happens every frame.
            timeNextInterval = Time.time + updateInterval;
        }

        timeElapsed += Time.deltaTime;
        if (timeElapsed >= pulseDuration)
        {
            reset();
            currentPulse++;
        }

        // Eases toward the target rather than jumping, moving about ten times the frame time of
        // the remaining distance each frame.
        myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 10);
    }

    protected void updatePulse()
    {
        // 1 at beginning, lerp to 0
        float strength = 1.0f - (timeElapsed / pulseDuration);
        // With a pulseDuration of 1 and 0.25 elapsed, strength is 0.75, and a pulsePower of 0.05
        // gives 0.0375.
        currentPower = pulsePower * strength;

        Vector3 newPos = UnityEngine.Random.insideUnitSphere * currentPower;

        if (useCurrentPos)
        {
            // When set, offsets build on the current position and can drift away; otherwise they
            // always centre on the starting position.
            targetPos = myTransform.position + newPos;
        }
        else
        {
            targetPos = startPos + newPos;
        }
    }
}

/*
 * Blinks a left and a right turn-signal light, each switched on and off by its own toggle method.
 * Both sides share one lightOn phase, so with both on they flash together. Update sets each active
 * light from that phase and starts a half-second coroutine that flips it. Turning a side off also
 * sets that light's intensity to zero, because Update no longer changes it.
 */
using UnityEngine;
using System.Collections;

public class IndicatorLightsSystem : MonoBehaviour
{
    public Light rightIndicator;
    public Light leftIndicator;

    bool right;
    bool left;
    bool lightOn;
    float timer;
    // Use this for initialization
    void Start()
    {
        right = false;
        left = false;
        rightIndicator.intensity = 0.0f;
        leftIndicator.intensity = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (right == true)
        {
           
               
                // While lightOn holds, the light is lit and Off schedules the phase to go dark
                // after 0.5 seconds.
                if (lightOn == true)
                {
                    rightIndicator.intensity = 1f;
                    StartCoroutine(Off());
                }
               
                else
                {
                    rightIndicator.intensity = 0f;
                    StartCoroutine(On());
                }
            
        }

        if (left == true)
        {
            if (lightOn == true)
            {
                leftIndicator.intensity = 1f;
                StartCoroutine(Off());
            }
            else
            {
                leftIndicator.intensity = 0f;
                StartCoroutine(On());
            }

        }

       
	}

    /// <summary>
    /// Works as a toggle: each call switches the right signal between blinking and dark.
    /// </summary>
    public void rightIndicatorFunction()
    {
        if (right == true)
        {
            right = false;
            rightIndicator.intensity = 0.0f;
        }
        else right = true;
    }

    public void leftIndicatorFunction()
    {
        if (left == true)
        {
            left = false;
            leftIndicator.intensity = 0.0f;
        }
        else
            left = true;
    }

    IEnumerator Off()
    {
        yield return new WaitForSeconds(0.5f);

        lightOn = false;
    }

    IEnumerator On()
    {
        yield return new WaitForSeconds(0.5f);

        lightOn = true;
    }

    
}

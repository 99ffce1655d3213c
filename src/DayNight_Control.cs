/*
 * Cycles the tint of sprite_out through six colours. Every 8 seconds of FixedUpdate time,
 * Action_DayNight starts a 5-second DOColor fade toward the colour of the current step and moves
 * the state to the next step. STEP6 fades back to white and wraps to STEP1. The state begins at
 * STEP1 in Start, so the first fade begins after 8 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class DayNight_Control : MonoBehaviour
{
    public SpriteRenderer sprite_out;
    private enum DAY_NIGHT
    {
        NONE    = 0,
        STEP1   = 1,
        STEP2   = 2,
        STEP3   = 3,
        STEP4   = 4,
        STEP5   = 5,
        STEP6   = 6,
    }
    private DAY_NIGHT current;
    /// <summary>
    /// A countdown in seconds until the next colour step.
    /// </summary>
    private float deltaTime = 8;
    // Use this for initialization
    void Start()
    {
        current = DAY_NIGHT.STEP1;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
        deltaTime -= Time.deltaTime;
        if(deltaTime <= 0)
        {
            // Resetting to 8 drops any overshoot, and each 5-second fade ends about 3 seconds
            // before the next one begins.
            deltaTime = 8;
            Action_DayNight();
        }
    }

    private void Action_DayNight()
    {
        if(current == DAY_NIGHT.STEP1)
        {
            float r = 1.00f;
            // Channels are given as fractions of 255; for example, 182/255 is about 0.714, so this
            // step is a light red tint.
            float g = (182.0f / 255f);
            float b = (182.0f / 255f);
            Color32 color = new Color(r, g, b);
            sprite_out.DOColor(color, 5.0f);
            current = DAY_NIGHT.STEP2;
        }
        else if (current == DAY_NIGHT.STEP2)
        {
            float r = (221.0f / 255f);
            float g = (182.0f / 255f);
            float b = (182.0f / 255f);
            Color32 color = new Color(r, g, b);
            sprite_out.DOColor(color, 5.0f);
            current = DAY_NIGHT.STEP3;
        }
        else if (current == DAY_NIGHT.STEP3)
        {
            float r = (221.0f / 255f);
            float g = (159.0f / 255f);
            float b = (182.0f / 255f);
            Color32 color = new Color(r, g, b);
            sprite_out.DOColor(color, 5.0f);
            current = DAY_NIGHT.STEP4;
        }
        else if (current == DAY_NIGHT.STEP4)
        {
            float r = (171.0f/255.0f);
            float g = (129.0f/255.0f);
            float b = (142.0f/255.0f);
            Color32 color = new Color(r, g, b);
            sprite_out.DOColor(color, 5.0f);
            current = DAY_NIGHT.STEP5;
        }
        else if (current == DAY_NIGHT.STEP5)
        {
            float r = (255.0f/255.0f);
            float g = (178.0f/255.0f);
            float b = (207.0f/255.0f);
            Color32 color = new Color(r, g, b);
            sprite_out.DOColor(color, 5.0f);
            current = DAY_NIGHT.STEP6;
        }
        else if (current == DAY_NIGHT.STEP6)
        {
            float r = (255.0f / 255.0f);
            float g = (255.0f / 255.0f);
            float b = (255.0f / 255.0f);
            Color32 color = new Color(r, g, b);
            sprite_out.DOColor(color, 5.0f);
            // After the white step the cycle restarts at STEP1.
            current = DAY_NIGHT.STEP1;
        }
    }
}

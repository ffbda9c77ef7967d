/*
 * Fades a sprite glow in over two seconds and back out, then hides it. Glow starts or re-brightens
 * the cycle; Update drives the timer and colour.
 */
using UnityEngine;

public class AuraController : MonoBehaviour
{
    SpriteRenderer image;
    Color origin;
    float timer;
    bool active;
    readonly float period = 2f;
    readonly float maxWhite = 0.3f;
    float lightening = 1f;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<SpriteRenderer>();
        // Captured before Deactivate changes the colour, so every frame builds from the sprite's
        // own colour.
        origin = image.color;
        Deactivate();
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            timer += lightening * Time.deltaTime;
            // Past the period the timer direction flips, and this frame's colour is left
            // unchanged.
            if (timer > period) { lightening *= -1f; return; }
            if (timer < 0f) { Deactivate(); return; }
            Color c = origin;
            // Adding white also raises alpha; at timer 1 each channel gains 0.15, then alpha is
            // halved below.
            c += Color.white * maxWhite * timer / period;
            c.a *= timer / period;
            image.color = c;
        }
    }

    public void Glow()
    {
        // Called during the fade-out, this turns it back to brightening from the current timer
        // without restarting.
        lightening = 1f;
        if (!active) Activate();
    }

    void Deactivate()
    {
        timer = 0f;
        active = false;
        Color c = origin;
        c.a = 0f;
        image.color = c;
    }

    void Activate()
    {
        timer = 0f;
        active = true;
        image.color = origin;
    }
}

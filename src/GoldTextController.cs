/*
 * Plays a one-shot scale pulse. Charge starts a timer that climbs to period, reverses and falls
 * back below zero, and Update maps the timer to a scale between the starting x scale and maxSize
 * times it. While idle, Update holds the scale at that starting size, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Scripts/Gold Text Controller")]
public class GoldTextController : MonoBehaviour
{
    private readonly float period = 0.2f;   // How long it lasts
    private readonly float maxSize = 1.4f;  // How large it gets
    /// <summary>
    /// Sign of the timer's rate: +1 while growing, -1 while shrinking. Charge resets it to +1, so
    /// charging mid-shrink grows again from the current size.
    /// </summary>
    private float enlarging = 1f;
    private float origin;
    private float timer;
    private bool active;

    // Start is called before the first frame update
    void Start()
    {
        origin = this.transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.active)
        {
            this.timer += this.enlarging * Time.deltaTime;
            if (this.timer > this.period)   // begin to shrink
            {
                this.enlarging *= -1;
            }
            else if (this.timer < 0f)      // back to original size
            {
                this.Deactivate();
            }
            else
            {
                // Example: at timer 0.1 the scale is origin × (1 + 0.4 × 0.5) = 1.2 × origin,
                // peaking at 1.4 × origin when timer reaches 0.2.
                float newSize = this.origin * (1f + (this.maxSize - 1f) * this.timer / this.period);
                this.transform.localScale = new Vector3(newSize, newSize, 1f);
            }
        }
        else
        {
            this.transform.localScale = Vector3.one * this.origin;
        }
    }

    public void Charge()
    {
        this.enlarging = 1f;
        if (!this.active)
        {
            this.Activate();
        }
    }

    private void Deactivate()
    {
        this.timer = 0f;
        this.active = false;
        this.transform.localScale = new Vector3(this.origin, this.origin, 1f);
    }

    private void Activate()
    {
        this.timer = 0f;
        this.active = true;
    }
}

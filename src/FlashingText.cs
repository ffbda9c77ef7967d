/*
 * Makes a UI Text pulse: every flashInterval it switches between fading its alpha from the
 * original down to zero and back up again.
 */
using UnityEngine;

public class FlashingText : MonoBehaviour
{  
    public float flashInterval  =   0.5f;
    UnityEngine.UI.Text text;
    float timer;
    int direction   =   1;

    Color orig; 

    // Start is called before the first frame update
    void Start()
    {
        text    =   GetComponent<UnityEngine.UI.Text>();
        orig    =   text.color;
    }

    // Update is called once per frame
    void Update()
    {
        timer   +=  Time.deltaTime;

        if (timer >= flashInterval)
        {
            // Subtracting keeps the leftover time, so the period stays steady. With an interval of
            // 0.5 and a timer of 0.25, the text shows half its original alpha in either phase.
            timer   -=  flashInterval;
            direction   *=  -1;
        }

        Color   temp    =   orig;

        if (direction == 1)
        {
            temp.a  =   orig.a * (1 - timer / flashInterval);
        }
        else 
        {
            temp.a  =   orig.a * (timer / flashInterval);
        }

        text.color  =   temp;
    }
}

/*
 * Shows a floating text that rises for its first second and fades out over two seconds before
 * destroying itself. SetColor and SetText configure it and may be called before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BountyController : MonoBehaviour
{
    Text bountyText;

    Color origColor;

    float time = 0f;
    readonly float duration = 2f;

    readonly float moveSpeed = 0.2f;
    readonly float moveDistance = 0.2f;
    float moveDuration;
    // Start is called before the first frame update
    void Start()
    {
        if( bountyText == null)
        {
            bountyText = GetComponentInChildren<Text>();
        }
        // With 0.2 distance at 0.2 per second this is 1 second of rising.
        moveDuration = moveDistance / moveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        Color c = origColor;
        // Alpha falls linearly from the colour given to SetColor: at one second it is halved, at
        // two it reaches zero.
        c.a *= (1f - (time / duration));
        bountyText.color = c;

        if (time < moveDuration)
        {
            transform.Translate(0, Time.deltaTime * moveSpeed, 0);
        }

        if (time >= duration)
        {
            // The text is destroyed after the full two-second duration, when it is fully faded.
            Destroy(gameObject);
        }
    }

    public void SetColor(Color color)
    {
        if (bountyText == null)
        {
            bountyText = GetComponentInChildren<Text>();
        }
        bountyText.color = color;
        // Kept as the base that Update fades from each frame.
        origColor = color;
    }

    public void SetText(string text)
    {
        if (bountyText == null)
        {
            bountyText = GetComponentInChildren<Text>();
        }
        bountyText.text = text;
    }
}

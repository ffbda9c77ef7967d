/*
 * Flies a coloured ball towards the hero of its side, speeding up each frame, and on arrival tells
 * that hero's GoldTextController to Charge before destroying itself. Initialize chooses the side,
 * target and colour.
 */
using UnityEngine;

public class BountyBallController : MonoBehaviour
{
    SpriteRenderer image;
    GameObject aim;
    float distanceToDisappear = 0.3f;
    float alpha = 0.5f;
    float moveSpeed = 0.02f;
    float acceleration = 0.002f;

    // Start is called before the first frame update
    void Start()
    {
        // Initialize may run before Start, so both fetch the renderer if still missing.
        if (image == null)
        {
            image = GetComponent<SpriteRenderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // If Find found no hero, the ball stays where it is.
        if (aim != null)
        {
            // Within 0.3 units counts as arrival.
            if ((transform.position - aim.transform.position).magnitude < distanceToDisappear)
            {
                aim.GetComponentInChildren<GoldTextController>().Charge();
                Destroy(this.gameObject);
            }

            // The step is per frame, not scaled by time: 0.02 on the first frame, then 0.022,
            // 0.024 and so on.
            transform.position = Vector3.MoveTowards(transform.position, aim.transform.position, moveSpeed);
            moveSpeed += acceleration;
        }
    }

    public void Initialize(bool isCold)
    {
        if (image == null)
        {
            image = GetComponent<SpriteRenderer>();
        }

        Color tColor;
        if (isCold)
        {
            aim = GameObject.Find("Cold Hero");
            tColor = Color.blue;
        }
        else
        {
            aim = GameObject.Find("Warm Hero");
            tColor = Color.red;
        }

        // Half alpha is applied to both sprite and trail start colour.
        tColor.a = alpha;
        image.color = tColor;
        GetComponent<TrailRenderer>().startColor = tColor;
    }
}

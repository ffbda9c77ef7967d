/*
 * While the Rigidbody2D is moving, spawns a copy of echo at the current position every
 * startTimeBtwSpawns seconds, each destroyed after 8 s. The countdown pauses while the body is
 * still, and a zero or negative timeBtwSpawns spawns on the first moving frame.
 */
using UnityEngine;

public class echo_effect : MonoBehaviour
{
    public float timeBtwSpawns;
    public float startTimeBtwSpawns;
    public GameObject echo;
    private Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Mathf.Abs(rb.velocity.x) + Mathf.Abs(rb.velocity.y) > 0 )
        {


            if (timeBtwSpawns <= 0)
            {
                GameObject instance = Instantiate(echo, transform.position, Quaternion.identity);
                Destroy(instance, 8);
                timeBtwSpawns = startTimeBtwSpawns;
            }
            else
            {
                timeBtwSpawns -= Time.deltaTime;

            }
        }
    }
}

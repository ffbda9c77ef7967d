/*
 * Starts its sprite fully transparent and restores its original colour once its position differs
 * from that of the object named Cold Hero.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class hide_control : MonoBehaviour
{

    private GameObject hero;
    SpriteRenderer sr;
    Color old;
    void Start()
    {
        old = gameObject.GetComponent<SpriteRenderer>().color;
        hero = GameObject.Find("Cold Hero");
        sr = gameObject.GetComponent<SpriteRenderer>();
        var nc = sr.color;
        nc.a = 0;
        sr.color = nc;
    }

    // Update is called once per frame
    void Update()
    {
        // A normalized non-zero offset has squared length 1, so this passes whenever the positions
        // differ.
        var a = (transform.position - hero.transform.position).normalized;
        if (a.sqrMagnitude > 0.3f)
        {
            sr.color = old;
        }
    }
}

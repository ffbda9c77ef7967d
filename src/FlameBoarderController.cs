/*
 * Fades a sprite in on start: ShowUp raises its alpha from 0 toward 0.95 over one second and keeps
 * the original RGB.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlameBoarderController : MonoBehaviour
{
    readonly float    alpha      =   0.95f;
    readonly float    duration   =   1.0f;

    SpriteRenderer image;
    Color          origin;
    void Start()
    {
        image   =   GetComponent<SpriteRenderer>();
        origin  =   image.color;

        StartCoroutine(ShowUp());
    }

    IEnumerator ShowUp()
    {
        float   timer   =   0;
        Color   temp    =   origin;
        
        while (timer < duration)
        {
            timer       +=  Time.deltaTime;
            // The last frame can overshoot: timer 1.02 gives alpha 0.969, and the loop then ends.
            temp.a      =   alpha * timer / duration;
            image.color =   temp;

            yield return 0;
        }
    }
}

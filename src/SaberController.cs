/*
 * Drives a short thrust-and-return of this object's Rigidbody2D along a given direction; the trail
 * renderer is switched off at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaberController : MonoBehaviour
{
    TrailRenderer tr;
    // Start is called before the first frame update
    void Start()
    {
        tr = GetComponent<TrailRenderer>();
        tr.enabled=false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SaberAttack(Vector3 dir){
        StartCoroutine(Attack(dir));
    }

    IEnumerator Attack(Vector3 dir){
        Rigidbody2D rb=GetComponent<Rigidbody2D>();
        Vector3 currentPos=transform.position;
        // Moves at 5 units/s for 0.13 s, pauses 0.04 s, then returns the same way. Resetting to
        // the saved position cancels drift from frame timing.
        rb.velocity=dir*5f;
        yield return new WaitForSeconds(0.13f);
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.04f);
        rb.velocity = dir*-5f;
        yield return new WaitForSeconds(0.13f);
        rb.velocity =Vector3.zero;
        transform.position=currentPos;
    }

}

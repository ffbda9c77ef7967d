/*
 * Plays a mage's area attack: a child object grows from its normal scale to radius times that
 * scale, then shrinks back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MageAttack : MonoBehaviour
{
    public float radius = 7;
    public float multiplier = 1;
    public float standardClockInterval = 1.4f;
    float standardSpreadingSpeed = 15f;
    float spreading_speed;
    public GameObject child;
    Vector3 original_scale;

    void Start()
    {
        original_scale = child.transform.localScale;
    }

    void Update()
    {
        // Speed scales inversely with the clock interval: at 1.4 it is 15 per second and at 0.7 it
        // is 30, so the pulse keeps pace with a faster clock.
        spreading_speed = standardSpreadingSpeed * standardClockInterval / GameController.instance.clockInterval;
    }
    public void Attack()
    {
        StartCoroutine(MakeAttack());
    }
     IEnumerator MakeAttack()
    {        
        // Growth starts from the current multiplier; the shrink runs until it drops to 1 or below,
        // and the reset then snaps the scale back exactly.
        while (multiplier < radius)
        {
            child.transform.localScale = original_scale * multiplier;
            multiplier+=spreading_speed*Time.deltaTime;
            yield return 0;
        }
        while (multiplier > 1f)
        {
            child.transform.localScale = original_scale * multiplier;
            multiplier-=spreading_speed*Time.deltaTime;
            yield return 0;
        }
        multiplier = 1f;//reset    
        child.transform.localScale = original_scale; 

    }
}

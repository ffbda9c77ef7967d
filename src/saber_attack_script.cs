/*
 * Performs a fixed thrust along +x and back whenever the public makeattack flag is set. The trail
 * is hidden during the motion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class saber_attack_script : MonoBehaviour
{
    private bool in_attack = false;
    public bool makeattack = false;
    Rigidbody2D rb;
    TrailRenderer tr;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<TrailRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is consumed in the same frame, so one set triggers at most one attack.
        // in_attack ignores requests while one is running.
        if (makeattack == true){
            attack();
            makeattack = false;
        }
        
    }


    void attack(){
        if (in_attack ==false){
            StartCoroutine("make_attack");
        }
    }


    IEnumerator make_attack() {
        in_attack =true;
        tr.enabled = false;
        Vector3 curr_pos = transform.position;
        rb.velocity = new Vector3(5f,0,0);
        yield return new WaitForSeconds(0.13f);
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.04f);
        rb.velocity = new Vector3(-5f,0,0);
        yield return new WaitForSeconds(0.13f);
        rb.velocity =Vector3.zero;
        // Snapping back to the saved position undoes drift from frame timing before the trail is
        // shown again.
        transform.position=curr_pos;
        tr.enabled =true;
        in_attack =false;
    }


}

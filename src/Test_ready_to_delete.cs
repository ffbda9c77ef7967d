using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test_ready_to_delete : MonoBehaviour
{
    // Start is called before the first frame update

    Rigidbody2D rb;
    bool co_lock;
    void Start()
    {
        co_lock=false;
        rb=GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
      if(!co_lock){
          StartCoroutine("StepUp");
      }  
    }

    /// <summary>
    /// Repeats forever: wait 1 s, move up at 1 unit/s for 0.6 s, stop, wait 2 s.
    /// </summary>
    IEnumerator StepUp(){
        co_lock = true;
        yield return new WaitForSeconds(1f);
        rb.velocity = new Vector2(0.0f,1f);
        yield return new WaitForSeconds(0.6f);
        rb.velocity = new Vector2(0.0f,0f);
        yield return new WaitForSeconds(2f);
        co_lock = false;
    }
}

/*
 * Fades this sprite in from transparent to opaque, raising alpha by 0.02 every 0.01 s. The first
 * child of its first child stays hidden until the fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawn_saber : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn(){
        gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        for (float f = 0f; f <= 1f; f += 0.02f) {
            Color c = gameObject.GetComponent<SpriteRenderer>().color;
            c.a = f;
            gameObject.GetComponent<SpriteRenderer>().color = c;
            yield return new WaitForSeconds(0.01f);
        }
        gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

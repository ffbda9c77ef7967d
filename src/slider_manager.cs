using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Flashes the health slider between the old and new HP when HP changes, then settles on the new
/// value.
/// </summary>
public class slider_manager : MonoBehaviour
{
    // Start is called before the first frame update
    
    public Slider slider;
    public float wait_time = 0.05f;

    public float prev_value;
    public float curr_value;
    public bool coroutine_slider_lock = false;
    HPManager hpmanager;
    void Start()
    {
        hpmanager = GetComponent<HPManager>();
        // maxValue and value are set a frame later, presumably so HPManager has initialized its HP
        // first.
        StartCoroutine(initializeSlider());
        prev_value = hpmanager.maxHP;

    }

    // Update is called once per frame
    void Update()
    {
        curr_value = hpmanager.currentHP;
        // The lock keeps one flash running at a time; a change that arrives mid-flash is picked up
        // after the lock is released, because prev_value is only updated at the end.
        if (curr_value != prev_value && coroutine_slider_lock == false){
            StartCoroutine("Slider_move");
        }
    }
    IEnumerator Slider_move(){
        coroutine_slider_lock = true;
        yield return new WaitForSeconds(wait_time);
        slider.value = curr_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = prev_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = curr_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = prev_value;
        yield return new WaitForSeconds(wait_time);
        slider.value = curr_value;
        yield return 0;
        // curr_value is read each frame and may have changed since the last write, so this takes
        // the value the slider shows; a newer HP starts another flash.
        prev_value = slider.value;
        coroutine_slider_lock = false;
    }

    IEnumerator initializeSlider(){
        yield return 0;
        slider.maxValue = hpmanager.MaxHP();
        slider.value = hpmanager.CurrentHP();
    }
}

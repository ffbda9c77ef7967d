/*
 * Starts the music after a delay and, if needAdjust is set, speeds up both pitch and
 * GameController clock at four timed stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BgmController : MonoBehaviour
{
    public AudioClip bgm;
    public float waitTime;
    public bool needAdjust;
    public bool adjustStartTime;
    AudioSource audioSource;

    public GameController gc;


    public float first_stage_time;
    public float second_stage_time;
    public float third_stage_time;
    public float final_stage_time;

    // Start is called before the first frame update
    void Start()
    {
        // Started before audioSource is assigned; this is safe because the coroutine yields before
        // touching it.
        StartCoroutine(PlayBgm());
        audioSource = GetComponent<AudioSource>();

        if (needAdjust)
        {
            // All four timers start together, so each stage time is measured from Start, not from
            // the previous stage.
            StartCoroutine("FirstStage");
            StartCoroutine("SecondStage");
            StartCoroutine("ThirdStage");
            StartCoroutine("FinalStage");
        }

    }

    IEnumerator PlayBgm()
    {
        yield return new WaitForSeconds(waitTime);
        audioSource.Play();
    }

    IEnumerator FirstStage()
    {
        yield return new WaitForSeconds(first_stage_time);
        // Assigned, not multiplied, so it overwrites any pitch set before it runs.
        audioSource.pitch = 1.1f;
        // Dividing the interval by the pitch factor keeps the clock in step with the music; after
        // all four stages in order the factor is 1.1×1.2×1.1×1.2 ≈ 1.74.
        gc.clockInterval = gc.clockInterval / 1.1f;
        
    }

    IEnumerator SecondStage()
    {
        yield return new WaitForSeconds(second_stage_time);
        audioSource.pitch *= 1.2f;
        gc.clockInterval = gc.clockInterval / 1.2f;
    }

    IEnumerator ThirdStage()
    {
        yield return new WaitForSeconds(third_stage_time);
        audioSource.pitch *= 1.1f;
        gc.clockInterval = gc.clockInterval / 1.1f;
    }

    IEnumerator FinalStage()
    {
        yield return new WaitForSeconds(final_stage_time);
        audioSource.pitch *= 1.2f;
        gc.clockInterval = gc.clockInterval / 1.2f;
    }


}

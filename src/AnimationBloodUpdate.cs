/*
 * Drives a health bar by rescaling its child sprite to the ratio of current to maximum HP taken
 * from HPManager. Update starts a one-frame coroutine whenever none is running, so the scale is
 * refreshed about every other frame, e.g. 30 of 100 HP gives a scale of 0.3.
 */
using UnityEngine;
using System.Collections;

public class AnimationBloodUpdate : MonoBehaviour
{
    public GameObject child_blood_content;

    public int maxHP_local;
    public int HP_last_moment;
    public int currentHP_local;

    /// <summary>
    /// Set while HealthDecrease runs, so Update cannot start overlapping copies.
    /// </summary>
    bool coroutine_lock_healthdecrease;

    public float waiting_time_for_transparent = 0.3f;
    public float waiting_time = 0.1f;

    // Use this for initialization
    void Start()
    {
        child_blood_content.transform.localScale = Vector3.one;
        maxHP_local = GetComponent<HPManager>().maxHP;
        HP_last_moment = maxHP_local;
    }

    // Update is called once per frame
    void Update()
    {
        if (!coroutine_lock_healthdecrease)
        {
            StartCoroutine("HealthDecrease");
        }
    }


    IEnumerator HealthDecrease()
    {
        coroutine_lock_healthdecrease = true;

        currentHP_local = GetComponent<HPManager>().currentHP;
        // A maxHP of zero gives a non-finite ratio.
        float hp_content_this_moment = (float)currentHP_local / maxHP_local;

        child_blood_content.transform.localScale = Vector3.one * hp_content_this_moment;

        yield return 0;
        HP_last_moment = currentHP_local;

        coroutine_lock_healthdecrease = false;
    }
}

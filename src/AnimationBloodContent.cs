using UnityEngine;
using System.Collections;

/// <summary>
/// Shows lost health as the scale of two children. The outer one jumps to the new size and fades
/// in, then the inner one catches up.
/// </summary>
public class AnimationBloodContent : MonoBehaviour
{
    public GameObject child_blood_content;
    public GameObject child_blood_content_outer;

    public int maxHP_local;
    public int HP_last_moment;
    public int currentHP_local;

    bool coroutine_lock_healthdecrease;

    public float waiting_time_for_transparent = 0.3f;
    public float waiting_time = 0.1f;

    // Use this for initialization
    void Start()
    {
        child_blood_content.transform.localScale = Vector3.zero;
        child_blood_content_outer.transform.localScale = Vector3.zero;
        maxHP_local = GetComponent<HPManager>().maxHP;
        HP_last_moment = maxHP_local;
    }

    // Update is called once per frame
    void Update()
    {
        // The lock keeps a single run going; the next one starts only after the fade finishes, and
        // only once HP has changed since the last run.
        if (!coroutine_lock_healthdecrease && GetComponent<HPManager>().currentHP != HP_last_moment)
        {
            StartCoroutine("HealthDecrease");
        }
    }


    IEnumerator HealthDecrease()
    {
        coroutine_lock_healthdecrease = true;

        currentHP_local = GetComponent<HPManager>().currentHP;
        // The float cast matters, because integer division would give 0 for any HP below max. A
        // maxHP of zero gives a non-finite ratio.
        float hp_content_this_moment = (float)currentHP_local / maxHP_local;

        child_blood_content_outer.transform.localScale = Vector3.one * (1 - hp_content_this_moment);

        // Roughly 50 steps from alpha 0.5 to 1, each waiting waiting_time_for_transparent / 50, so
        // about 0.3 s in all.
        for (float i = 0.5f; i <= 1; i+=0.01f) {
            Color c = child_blood_content_outer.GetComponent<SpriteRenderer>().color;
            c.a = i;
            child_blood_content_outer.GetComponent<SpriteRenderer>().color = c;

            yield return new WaitForSeconds(waiting_time_for_transparent / 50);
        }

        child_blood_content.transform.localScale = Vector3.one * (1 - hp_content_this_moment);

        HP_last_moment = currentHP_local;

        coroutine_lock_healthdecrease = false;
    }
}

/*
 * Plays an attack in steps: three child blocks appear while the object shakes in place, then it
 * jumps beside target, slides across it and returns to where it began. Target must be set before
 * Attack is called, and each call starts its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class AssasinAttack : MonoBehaviour
{
    Rigidbody2D rb2d;

    public GameObject child_block_1;
    public GameObject child_block_2;
    public GameObject child_block_3;
    public int blue_or_red = 1;   //blue(엎어서): 1; red(엎어서): -1

    public Vector2 target;

    public float oscillation_waiting_time = 0.005f;
    public float original_place_waiting_time = 0.1f;
    public float new_place_waiting_time_before = 0.2f;
    public float new_place_waiting_time_after = 0.1f;

    public float new_place_distance_before = 0.25f;
    public float new_place_movement_speed = 0.08f;
    public float new_place_movement_duration = 0.01f;


    // Use this for initialization
    void Start()
    {
        child_block_1.SetActive(false);
        child_block_2.SetActive(false);
        child_block_3.SetActive(false);

        rb2d = GetComponent<Rigidbody2D>();
    }

    public void Attack()
    {
        StartCoroutine(MakeAttack());
    }

    IEnumerator MakeAttack()
    {
        child_block_1.SetActive(true);
        child_block_2.SetActive(true);
        child_block_3.SetActive(true);

        // The 5 left, 10 right and 5 left steps of 0.01 cancel out, so the shake ends where it
        // started.
        for (int i = 0; i < 5; i++)
        {
            rb2d.transform.position = new Vector2(rb2d.transform.position.x - 0.01f, rb2d.transform.position.y);
            yield return new WaitForSeconds(oscillation_waiting_time);
        }

        for (int i = 0; i < 10; i++)
        {
            rb2d.transform.position = new Vector2(rb2d.transform.position.x + 0.01f, rb2d.transform.position.y);
            yield return new WaitForSeconds(oscillation_waiting_time);
        }

        for (int i = 0; i < 5; i++)
        {
            rb2d.transform.position = new Vector2(rb2d.transform.position.x - 0.01f, rb2d.transform.position.y);
            yield return new WaitForSeconds(oscillation_waiting_time);
        }

        // Taken after the shake, which has net zero movement, so this is the position before the
        // attack.
        Vector2 original_pos = this.transform.position;

        child_block_1.SetActive(false);
        child_block_2.SetActive(false);
        child_block_3.SetActive(false);

        yield return new WaitForSeconds(original_place_waiting_time);

        // The side of the target depends on blue_or_red: 1 puts the object 0.25 to the right, -1
        // to the left.
        rb2d.transform.position = new Vector2(target.x + new_place_distance_before * blue_or_red, target.y);

        yield return new WaitForSeconds(new_place_waiting_time_before);

        // Three steps of 0.08 cover 0.24 back towards the target, so with the defaults it stops
        // 0.01 short of target.x on the starting side.
        for (int i = 0; i < 3; i++)
        {
            rb2d.transform.position = new Vector2(rb2d.transform.position.x - new_place_movement_speed * blue_or_red, rb2d.transform.position.y);
            yield return new WaitForSeconds(new_place_movement_duration);
        }

        yield return new WaitForSeconds(new_place_waiting_time_after);

        // Restores the saved position even though the object was moved away from it.
        rb2d.transform.position = original_pos;

    }
}

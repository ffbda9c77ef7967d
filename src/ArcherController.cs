/*
 * Flashes a two-point beam line from the archer towards a direction for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class ArcherController : MonoBehaviour
{
    public GameObject beam;
    LineRenderer lr;

    // Use this for initialization
    void Start()
    {
        lr = beam.GetComponent<LineRenderer>();
        // Runs in Start, so it must precede any ArcherAttack call.
        lr.positionCount = 2;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ArcherAttack(Vector3 dir)
    {
        StartCoroutine(Attack(dir));
    }

    IEnumerator Attack(Vector3 dir)
    {
        lr.enabled = true;
        // Both ends are shifted 0.01 down the z axis from the archer's position.
        lr.SetPosition(0, transform.position - new Vector3(0, 0, 0.01f));
        lr.SetPosition(1, transform.position + dir - new Vector3(0, 0, 0.01f));
        yield return new WaitForSeconds(0.2f);
        lr.enabled = false;

        yield return null;
    }

}

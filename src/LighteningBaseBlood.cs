/*
 * Each frame, stretches two lightning bars to match the base's HP fraction, read from the
 * HPManager on the same object.
 */
using UnityEngine;

public class LighteningBaseBlood : MonoBehaviour
{
    public GameObject lightening_begin1;
    public GameObject lightening_begin2;
    public GameObject lightening_end1;
    public GameObject lightening_end2;
    public bool ifCold;
    int currentHealth;
    int maxHealth;
    /// <summary>
    /// Bar length in world units at full HP; at half HP a bar spans 3.615 units.
    /// </summary>
    float totalLength = 7.23f;
    HPManager hpmanager;
    void Start()
    {
        hpmanager = GetComponent<HPManager>();
        // Max HP is read once in Start, so later changes to maxHP are not seen.
        maxHealth = hpmanager.maxHP;

    }

    // Update is called once per frame
    void Update()
    {
        currentHealth = hpmanager.currentHP;
        float percent = (float)currentHealth / maxHealth;
        // The cold bars keep their begin points and move their ends right; the warm bars keep
        // their ends and move their begins left.
        if (ifCold)
        {
            lightening_end1.transform.position = new Vector2(lightening_begin1.transform.position.x + totalLength * percent, lightening_begin1.transform.position.y);
            lightening_end2.transform.position = new Vector2(lightening_begin2.transform.position.x + totalLength * percent, lightening_begin2.transform.position.y);
        }
        else
        {
            lightening_begin1.transform.position = new Vector2(lightening_end1.transform.position.x - totalLength * percent, lightening_end1.transform.position.y);
            lightening_begin2.transform.position = new Vector2(lightening_end2.transform.position.x - totalLength * percent, lightening_end2.transform.position.y);
        }
    }
}

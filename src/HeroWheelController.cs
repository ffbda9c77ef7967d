/*
 * Shows each of the four wheel parts only while the matching chess type, 1 to 4, is affordable for
 * this side, polling ResourceController every frame. partsActive caches each part's state so
 * SetActive is called only when affordability changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroWheelController : MonoBehaviour
{
    private float startTime;
    public List<GameObject> wheelParts;
    private List<bool> partsActive;
    public ResourceController resourceController;
    public bool isCold;
    // Start is called before the first frame update
    void Start()
    {
        partsActive = new List<bool>();
        // One entry per wheelParts index i, which stands for chess type i + 1; wheelParts needs at
        // least four elements.
        for (int i = 0; i < 4; i++)
        {
            partsActive.Add(false);
        }
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < 4; i++)
        {
            if (resourceController.CheckResource(isCold, i + 1))
            {
                if (!partsActive[i])
                {
                    wheelParts[i].SetActive(true);
                    partsActive[i] = true;
                }
            }
            else
            {
                if (partsActive[i])
                {
                    wheelParts[i].SetActive(false);
                    partsActive[i] = false;
                }
            }
        }
    }
}

/*
 * Short-lived particle effect: it destroys itself 0.5 s after Start, and SetColor fetches the
 * ParticleSystem lazily because Death calls it right after Instantiate, before Start has run.
 */
using UnityEngine;

public class DeathBlastController : MonoBehaviour
{
    float duration      =   0.5f;
    ParticleSystem particle;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, duration);
    }

    public void SetColor(Color color)
    {
        if (particle == null)
        {
            particle    =   GetComponent<ParticleSystem>();
        }

        var ma      =   particle.main;
        ma.startColor   =   color;  
    }
}

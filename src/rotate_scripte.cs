using UnityEngine;

public class rotate_scripte : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins clockwise at 90 degrees per second, independent of frame rate.
        this.transform.Rotate(0f,0f,-Time.deltaTime*90);
    }
}

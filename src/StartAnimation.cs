using UnityEngine;

public class StartAnimation : MonoBehaviour
{
    // Start is called before the first frame update
    public MovieTexture m_movieTexture;

    /// <summary>
    /// Starts the assigned movie texture once when the object starts.
    /// </summary>
    void Start()
    {
        m_movieTexture.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

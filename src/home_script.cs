using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Has no behaviour; attaching it changes nothing.
/// </summary>
public class home_script : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}

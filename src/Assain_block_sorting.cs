using UnityEngine;

public class Assain_block_sorting : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The name must match a sorting layer defined in the project.
        GetComponent<MeshRenderer>().sortingLayerName = "Beam";
    }

    // Update is called once per frame
    void Update()
    {
    }
}

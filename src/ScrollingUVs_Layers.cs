/*
 * Scrolls a texture's UV offset by a constant rate per second.
 */
using UnityEngine;

public class ScrollingUVs_Layers : MonoBehaviour
{
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        // Accumulates even while the renderer is disabled.
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>().enabled)
        {
            // Writing to sharedMaterial changes every renderer using that material.
            GetComponent<Renderer>().sharedMaterial.SetTextureOffset(textureName, uvOffset);

        }
    }
}

using UnityEngine;

/// <summary>
/// Holds a baked lightmap slot (index and scale/offset) and gives it to renderers built at run
/// time.
/// </summary>
public class LightmapConnection : MonoBehaviour
{
    public int lightmapIndex = -1;
    public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

    public void AddRendererConnection(Renderer targetRenderer)
    {
        if (targetRenderer == null)
        {
            return;
        }
        targetRenderer.lightmapIndex = lightmapIndex;
        targetRenderer.lightmapScaleOffset = lightmapScaleOffset;
    }
}

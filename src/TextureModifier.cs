/*
 * Runs only in the editor, setting the shared material's tiling and offset each frame so it shows
 * one pixel rectangle of its texture, measured from the top-left. A zero size on an axis shows the
 * full texture on that axis. Every renderer using the material changes with it.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class TextureModifier : MonoBehaviour
{
    public Vector2 SourceSizeInPixel;
    public Vector2 SourcePositionInPixel;


    private void Update()
    {
        if (!Application.isPlaying)
        {
            float original_texture_scale_x = SourceSizeInPixel.x == 0 ? 1f : SourceSizeInPixel.x / renderer.sharedMaterial.mainTexture.width;
            float original_texture_scale_y = SourceSizeInPixel.y == 0 ? 1f : SourceSizeInPixel.y / renderer.sharedMaterial.mainTexture.height;
            
            float original_texture_offset_x      = SourcePositionInPixel.x / renderer.sharedMaterial.mainTexture.width;
            float original_texture_offset_y      = -SourcePositionInPixel.y / renderer.sharedMaterial.mainTexture.height;
            
            renderer.sharedMaterial.mainTextureScale    = new Vector2(original_texture_scale_x, original_texture_scale_y);
            // Flips the top-down pixel y to bottom-up: a 512 by 256 texture with size (128, 64)
            // and position (0, 32) gives scale (0.25, 0.25) and offset (0, 0.75 - 0.125 = 0.625).
            renderer.sharedMaterial.mainTextureOffset   = new Vector2(original_texture_offset_x, (1f - original_texture_scale_y) + original_texture_offset_y);
            
            Resources.UnloadUnusedAssets();
        }
    }
}

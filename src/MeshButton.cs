/*
 * Shows button states by shifting every texture coordinate of the object's shared mesh by a
 * per-state offset. Down and over apply their offsets, while out and hit restore the UVs cached at
 * Start. In the editor, Update previews the state chosen in ShowDownState.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class MeshButton : SimpleButton
{
    public Vector2 mDownOffset;
    public Vector2 mOverOffset;
    private Vector2[] mOriginalUV;

    public override void Start()
    {
        // The null check keeps the first capture if Start runs again, so a mesh already shifted by
        // a state is not taken as the original.
        if (mOriginalUV == null)
        {
            mOriginalUV = GetComponent<MeshFilter>().sharedMesh.uv;
        }
    }
    
    public override void Update()
    {
        if (!Application.isPlaying)
        {
            switch (ShowDownState)
            {
            case ButtonState.ButtonDefault:
                HandleTouchOut();
                break;
                    
            case ButtonState.ButtonDown:
                HandleTouchDown();
                break;
                    
            case ButtonState.ButtonOver :
                HandleTouchOver();
                break;
            }
        }
    }
    
    
    public override void HandleTouchDown()
    {      
        ChangeUVOffset(mDownOffset);
    }
    
    public override void HandleTouchOut()
    {
        ChangeUVOffset();
    }
    
    public override void HandleTouchOver()
    {
        ChangeUVOffset(mOverOffset);
    }
    
    public override void HandleTouchHit()
    {
        ChangeUVOffset();
    }

    private void ChangeUVOffset(Vector2 offset)
    {
        Vector2[] modified_uv = new Vector2[mOriginalUV.Length];
        
        for (int i = 0; i < modified_uv.Length; i++)
        {
            // For example, offset (0.5, 0) moves a u range of 0 to 0.5 onto 0.5 to 1.
            modified_uv[i] = mOriginalUV[i] + offset;    
        }
        
        // This edits the mesh asset itself, so every object sharing the mesh shows the same state.
        GetComponent<MeshFilter>().sharedMesh.uv = modified_uv;
    }
    
    private void ChangeUVOffset()
    {
        GetComponent<MeshFilter>().sharedMesh.uv = mOriginalUV;
    }
}

/*
 * Draws a progress bar by shrinking the foreground object's width and cropping its texture
 * coordinates in step with CurrentValue out of a total. Start caches the foreground's original UVs
 * and width. Every later change goes through UpdateValue, which rebuilds both from those cached
 * originals. With ShowPreview set, Update reapplies CurrentValue each frame, so inspector edits
 * show at once.
 */
using UnityEngine;

public class BarScripts2D : MonoBehaviour 
{
    public GameObject BarBackground;
    public GameObject BarForegound;
    
    public bool ShowPreview = false;
    public float CurrentValue = 0f;
    
    private Vector2[] mForegroundOriginalMeshUV;
    private float mForegroundOriginalScaleWidth;
    
    private float mTotalValue;
    
    private void Start() 
    {
        mForegroundOriginalMeshUV = BarForegound.GetComponent<MeshFilter>().sharedMesh.uv;
        mForegroundOriginalScaleWidth = BarForegound.transform.localScale.x;
        
        // Start resets the bar to 0 of 100, so SetupValue must be called after Start; an earlier
        // call is overwritten and would also find no cached UVs.
        CurrentValue = 0f;
        mTotalValue = 100f;
        SetupValue(CurrentValue, mTotalValue);
    }
    
    private void Update()
    {
        if (ShowPreview)
        {
            UpdateValue(CurrentValue);
        }
    }

    private void OnDestroy() // Release the material on scene chagne or application quit
    {
        Resources.UnloadUnusedAssets();
    }
    
    public float GetCurrentValue()
    {
        return CurrentValue;
    }
    
    public void SetupValue(float init_value, float total_value)
    {
        CurrentValue = init_value;
        mTotalValue = total_value;
        
        UpdateValue(init_value);
    }
    
    public void AddToValue(float add_value)
    {
        UpdateValue(CurrentValue + add_value);
    }
    
    public void UpdateValue(float current_value)
    {
        CurrentValue = current_value;
        if (CurrentValue < 0) CurrentValue = 0;
        if (CurrentValue > mTotalValue) CurrentValue = mTotalValue;
        
        // After clamping to 0..total: total 100, value 25 and original width 2 give width 0.5;
        // with original u from 0 to 1, the right edge u becomes 0.25, so the texture is cropped,
        // not squeezed.
        float new_scale_width = (CurrentValue / mTotalValue) * mForegroundOriginalScaleWidth;
        BarForegound.transform.localScale = new Vector3(new_scale_width, BarForegound.transform.localScale.y, BarForegound.transform.localScale.z);
        
        Vector2[] modified_mesh_uv = (Vector2[]) mForegroundOriginalMeshUV.Clone();
        float mesh_u_width = mForegroundOriginalMeshUV[0].x + ((CurrentValue / mTotalValue) * (mForegroundOriginalMeshUV[1].x - mForegroundOriginalMeshUV[0].x));
        
        // Indices 1 and 3 are taken as the right-hand corners; only their u changes.
        modified_mesh_uv[1] = new Vector2(mesh_u_width, mForegroundOriginalMeshUV[1].y);
        modified_mesh_uv[3] = new Vector2(mesh_u_width, mForegroundOriginalMeshUV[3].y);
        
        // Assigning through mesh rather than sharedMesh gives this object its own mesh copy, so
        // other bars sharing the asset are not cropped.
        BarForegound.GetComponent<MeshFilter>().mesh.uv = modified_mesh_uv;
    } 
}

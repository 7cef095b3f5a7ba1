/*
 * Edit-mode tool that lets a quad mesh show a chosen pixel rectangle of its material's texture and
 * be shifted in place. The first editor frame that finds a material and a mesh calls
 * AttachTexture, which reads the mesh's current UVs and vertices back into the pixel and offset
 * fields. From then on, every editor frame rebuilds the four UVs and the vertices from those
 * fields and writes them into the shared mesh. CombineMeshProcess separately merges the meshes
 * under a parent into one mesh on that parent.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode()]
public class MeshMaker : MonoBehaviour 
{   
    public Vector2 PixelTextureSize;
    public Vector2 PixelTexturePosition;
    public Vector3 SourceMeshPositionOffset;
    
    public bool FlipHorizontal;

    private Vector2 SourceTexturePosition;
    private Vector2 SourceTextureSize;
    
    private Vector2[] mNewUVS;
    private Vector3[] mNewVertices;
    private Material mMaterial;
    
    /// <summary>
    /// Vertex order assumed by the UV indices below: 0 (1,0,1), 1 (-1,0,1), 2 (1,0,-1), 3
    /// (-1,0,-1). AttachTexture replaces this tool's copy with the mesh's own vertices.
    /// </summary>
    private Vector3[] DEFAULT_MESH_VERTICES = 
    { 
        new Vector3(1, 0, 1),
        new Vector3(-1, 0, 1),
        new Vector3(1, 0, -1),
        new Vector3(-1, 0, -1)
    };
    
    private void Start()
    {
        // A null material makes the first editor Update run AttachTexture.
        mMaterial = null;
    }
    
    private void Update()
    {
        if (!Application.isPlaying)
        {

                if (mMaterial != null)
                {
                    // Pixel values are measured from the texture's top-left. Example: a 256 by 256
                    // texture with position (64, 32) and size (128, 64) gives normalized position
                    // (0.25, 0.125) and size (0.5, 0.25).
                    SourceTexturePosition = new Vector2(PixelTexturePosition.x / mMaterial.mainTexture.width, PixelTexturePosition.y / mMaterial.mainTexture.height);
                    SourceTextureSize = new Vector2(PixelTextureSize.x / mMaterial.mainTexture.width, PixelTextureSize.y / mMaterial.mainTexture.height);
                    
                    if (!FlipHorizontal)
                    {
                        // V is flipped to the bottom-up UV space: with the example, UVs 0 and 1
                        // sit at v 0.625 and UVs 2 and 3 at v 0.875, with u 0.25 on even indices
                        // and 0.75 on odd ones.
                        mNewUVS[0] = new Vector2(SourceTexturePosition.x, 1f - SourceTextureSize.y - SourceTexturePosition.y);   
                        mNewUVS[1] = new Vector2(SourceTextureSize.x + SourceTexturePosition.x, 1f - SourceTextureSize.y - SourceTexturePosition.y);    
                        mNewUVS[2] = new Vector2(SourceTexturePosition.x, 1f - SourceTexturePosition.y);   
                        mNewUVS[3] = new Vector2(SourceTextureSize.x + SourceTexturePosition.x, 1f - SourceTexturePosition.y);    
                    }
                    else
                    {
                        // Swaps the u values between 0 and 1 and between 2 and 3, mirroring the
                        // image left to right on the same quad.
                        mNewUVS[1] = new Vector2(SourceTexturePosition.x, 1f - SourceTextureSize.y - SourceTexturePosition.y);   
                        mNewUVS[0] = new Vector2(SourceTextureSize.x + SourceTexturePosition.x, 1f - SourceTextureSize.y - SourceTexturePosition.y);    
                        mNewUVS[3] = new Vector2(SourceTexturePosition.x, 1f - SourceTexturePosition.y);   
                        mNewUVS[2] = new Vector2(SourceTextureSize.x + SourceTexturePosition.x, 1f - SourceTexturePosition.y);    
                    }
                    
                    GetComponent<MeshFilter>().sharedMesh.uv = mNewUVS;
                    
                    // Both arrays come from the same mesh in AttachTexture, so their lengths
                    // match; the UV writes above assume at least four entries.
                    for (int i = 0; i < mNewVertices.Length; i++)
                    {
                        // The x offset is subtracted and z added, matching AttachTexture, which
                        // derives x as base minus current and z as current minus base.
                        mNewVertices[i] = DEFAULT_MESH_VERTICES[i] + new Vector3(- SourceMeshPositionOffset.x, SourceMeshPositionOffset.y, SourceMeshPositionOffset.z);
                    }
                    
                    GetComponent<MeshFilter>().sharedMesh.vertices = mNewVertices;
                    
                    Resources.UnloadUnusedAssets();
                }
                else if (renderer.sharedMaterial != null && GetComponent<MeshFilter>().sharedMesh != null)
                {
                    AttachTexture();                
                }
        }
    }
    
    private void AttachTexture()
    {
        mMaterial = renderer.sharedMaterial;
        
        DEFAULT_MESH_VERTICES   = GetComponent<MeshFilter>().sharedMesh.vertices;
        mNewUVS                 = GetComponent<MeshFilter>().sharedMesh.uv;
        mNewVertices            = GetComponent<MeshFilter>().sharedMesh.vertices;

        // Reverses the formulas in Update: with the example UVs, position comes back as (0.25, 1 -
        // 0.875 = 0.125) and size as (0.5, 1 - 0.625 - 0.125 = 0.25).
        SourceTexturePosition           = new Vector2(mNewUVS[0].x, 1f - mNewUVS[2].y);
        SourceTextureSize               = new Vector2(mNewUVS[1].x - SourceTexturePosition.x, 1f - mNewUVS[0].y - SourceTexturePosition.y);
        // The base vertices were just set to these same vertices, so every component comes out
        // zero and editing starts from the mesh as it stands.
        SourceMeshPositionOffset        = new Vector3(DEFAULT_MESH_VERTICES[0].x - mNewVertices[0].x, DEFAULT_MESH_VERTICES[0].y - mNewVertices[0].y, mNewVertices[0].z - DEFAULT_MESH_VERTICES[0].z);
        
        // Converts back to pixels, e.g. 0.5 × 256 = 128.
        PixelTextureSize                = new Vector2(SourceTextureSize.x * mMaterial.mainTexture.width, SourceTextureSize.y * mMaterial.mainTexture.height);
        PixelTexturePosition            = new Vector2(SourceTexturePosition.x * mMaterial.mainTexture.width, SourceTexturePosition.y * mMaterial.mainTexture.height);
    }
    
    public static void CombineMeshProcess(GameObject parent)
    {
        // A filter and renderer are added when missing so the parent can hold and draw the result.
        MeshFilter parent_mesh = parent.GetComponent<MeshFilter>();
        if (parent_mesh == null)
        {
            parent_mesh = parent.AddComponent<MeshFilter>();
        }
        
        MeshRenderer parent_mesh_renderer = parent.GetComponent<MeshRenderer>();
        if (parent_mesh_renderer == null)
        {
            parent_mesh_renderer = parent.AddComponent<MeshRenderer>();
        }
        
        // GetComponentsInChildren includes the parent's own filter; it is skipped below, but it
        // can still be the first qualifying entry whose material is used.
        MeshFilter[] mesh_filter_array = parent.GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine_instance_array = new CombineInstance[mesh_filter_array.Length];
        int combine_index = 0;
        
        int count_object_index = -1;
        
        for (int i = 0; i < mesh_filter_array.Length; i++)
        {
            if (mesh_filter_array[i].sharedMesh == null)
            {
                continue;
            }
            
            // Renderers turned off by an earlier combine fail this check, so a second call leaves
            // those children out.
            if (!mesh_filter_array[i].renderer.enabled)
            {
                continue;
            }
            
            // Records the first filter with a mesh and an enabled renderer; its material becomes
            // the combined mesh's only material. At least one filter must qualify, otherwise this
            // index stays -1.
            if (count_object_index == -1)
            {
                count_object_index = i;
            }
            
            if (mesh_filter_array[i].Equals(parent_mesh))
            {
                continue;
            }
            
            combine_instance_array[combine_index].mesh = mesh_filter_array[i].sharedMesh;
            
            // The parent is moved to the origin while the matrix is read, so vertices are placed
            // relative to the parent's position; only the position is cleared, and the parent's
            // rotation and scale stay in the matrix.
            Vector3 bkl_pos = parent.transform.position;    
            parent.transform.position = Vector3.zero;
            
            combine_instance_array[combine_index].transform = mesh_filter_array[i].transform.localToWorldMatrix;
            // Hides the source so it is not drawn a second time once its mesh is part of the
            // parent's.
            mesh_filter_array[i].renderer.enabled = false;
            
            parent.transform.position = bkl_pos;
            
            combine_index++;
        }
        
        
        if (parent_mesh.sharedMesh == null)
        {
            parent_mesh.sharedMesh = new Mesh();
            parent_mesh.sharedMesh.name = "CombinedMesh";           
        }
        
        // Trims the slots left unused by skipped filters, so CombineMeshes sees only filled
        // entries.
        Array.Resize(ref combine_instance_array, combine_index);
        parent_mesh.sharedMesh.CombineMeshes(combine_instance_array);
        
        parent.renderer.sharedMaterial = mesh_filter_array[count_object_index].renderer.sharedMaterial;
        
        Resources.UnloadUnusedAssets();     
    }
}

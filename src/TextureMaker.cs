/*
 * Edit-mode tool that gives an object a flat quad mesh and lets it show a chosen pixel rectangle
 * of its material's texture, shifted in the XZ plane. When the object has no MeshFilter, Start
 * adds a filter, a renderer and a new quad, then caches the mesh's UVs and vertices. The first
 * editor frame with a shared material runs AttachTexture, which turns those UVs and vertices into
 * the pixel and offset fields. Later editor frames rebuild the UVs and vertices from the fields
 * and write them to the shared mesh.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class TextureMaker : MonoBehaviour
{
    public Vector2 PixelTextureSize;
    public Vector2 PixelTexturePosition;
    public Vector2 SourceMeshPositionOffset;

    private Vector2 SourceTexturePosition;
    private Vector2 SourceTextureSize;
    
    private Vector2[] mNewUVS;
    private Vector3[] mNewVertices;
    private Material mMaterial;
    
    
    /// <summary>
    /// Appended to the object's name to name the new mesh.
    /// </summary>
    private static string            MESH_NAME_SUFIX         = "_mesh";
  
    
    /// <summary>
    /// Two triangles over the four vertices below, split along the diagonal from vertex 0 to vertex
    /// 3.
    /// </summary>
    private static int[] DEFAULT_MESH_TRIANGLES = 
    { 
        1, 0, 3,
        3, 0, 2
    };
    
    /// <summary>
    /// One UV per vertex, in the same order, covering the whole texture.
    /// </summary>
    private static Vector2[] DEFAULT_MESH_UVS = 
    {
        new Vector2(0, 0),
        new Vector2(1, 0),
        new Vector2(0, 1),
        new Vector2(1, 1)
    };
    
    /// <summary>
    /// A 2 by 2 quad in the XZ plane centred on the origin, facing up along the normals below.
    /// </summary>
    private static Vector3[] DEFAULT_MESH_VERTICES = 
    { 
        new Vector3(1, 0, 1),
        new Vector3(-1, 0, 1),
        new Vector3(1, 0, -1),
        new Vector3(-1, 0, -1)
    };
    
    private static Vector3[] DEFAULT_MESH_NORMALS = 
    { 
        Vector3.up,
        Vector3.up,
        Vector3.up,
        Vector3.up
    };
    
    
    private void Start()
    {
        // Runs only in the editor; in play mode the cached arrays stay unset, and Update skips its
        // work there too.
        if (!Application.isPlaying) 
        {
            //script required objects
            if (!gameObject.GetComponent("MeshFilter")) 
            {
                gameObject.AddComponent("MeshFilter");
                gameObject.AddComponent("MeshRenderer");

                //setup original mesh
                Mesh new_texture_mesh = new Mesh();
                new_texture_mesh.name = name + MESH_NAME_SUFIX;
                    
                new_texture_mesh.vertices   = DEFAULT_MESH_VERTICES;
                new_texture_mesh.uv         = DEFAULT_MESH_UVS;
                new_texture_mesh.triangles  = DEFAULT_MESH_TRIANGLES;
                new_texture_mesh.normals    = DEFAULT_MESH_NORMALS;
                    
                GetComponent<MeshFilter>().sharedMesh = new_texture_mesh;
                
                mMaterial = null;
            }
            
            // Update rewrites these cached arrays in place and assumes the four-vertex quad, since
            // it writes UVs 0 to 3 and indexes the base vertices by the cached vertex count.
            mNewUVS         = GetComponent<MeshFilter>().sharedMesh.uv;
            mNewVertices    = GetComponent<MeshFilter>().sharedMesh.vertices;
        }
    }
    
    private void Update()
    {       
        if (!Application.isPlaying)
        {
            if (mMaterial != null)
            {
                // Example: a 512 by 256 texture with position (128, 64) and size (256, 128) gives
                // normalized position (0.25, 0.25) and size (0.5, 0.5), so v runs from 1 - 0.5 -
                // 0.25 = 0.25 at UVs 0 and 1 up to 0.75 at UVs 2 and 3.
                SourceTexturePosition = new Vector2(PixelTexturePosition.x / mMaterial.mainTexture.width, PixelTexturePosition.y / mMaterial.mainTexture.height);
                SourceTextureSize = new Vector2(PixelTextureSize.x / mMaterial.mainTexture.width, PixelTextureSize.y / mMaterial.mainTexture.height);
                
                mNewUVS[0] = new Vector2(SourceTexturePosition.x, 1f - SourceTextureSize.y - SourceTexturePosition.y);   
                mNewUVS[1] = new Vector2(SourceTextureSize.x + SourceTexturePosition.x, 1f - SourceTextureSize.y - SourceTexturePosition.y);    
                mNewUVS[2] = new Vector2(SourceTexturePosition.x, 1f - SourceTexturePosition.y);   
                mNewUVS[3] = new Vector2(SourceTextureSize.x + SourceTexturePosition.x, 1f - SourceTexturePosition.y);    
                
                GetComponent<MeshFilter>().sharedMesh.uv = mNewUVS;
                             
                for (int i = 0; i < mNewVertices.Length; i++)
                {
                    // The offset's x moves vertices toward negative x, and its y moves them along
                    // z; mesh y stays at the base value.
                    mNewVertices[i] = DEFAULT_MESH_VERTICES[i] + new Vector3(- SourceMeshPositionOffset.x, 0, SourceMeshPositionOffset.y);
                }
                
                GetComponent<MeshFilter>().sharedMesh.vertices = mNewVertices;
                
                Resources.UnloadUnusedAssets();
            }
            else if (renderer.sharedMaterial != null)
            {
                AttachTexture();                
            }
        }
    }
    
    private void AttachTexture()
    {
        mMaterial = renderer.sharedMaterial;

        // The current vertices come from the mesh, and the offset is measured against the default
        // quad that Start builds.
        mNewVertices            = GetComponent<MeshFilter>().sharedMesh.vertices;
        
        // Reverses Update's formulas: with the example UVs, position comes back as (0.25, 1 -
        // 0.75) and size as (0.5, 1 - 0.25 - 0.25).
        SourceTexturePosition           = new Vector2(mNewUVS[0].x, 1f - mNewUVS[2].y);
        SourceTextureSize               = new Vector2(mNewUVS[1].x - SourceTexturePosition.x, 1f - mNewUVS[0].y - SourceTexturePosition.y);
        // Inverse of the vertex step in Update: a quad moved 0.5 along +x has vertex 0 at x 1.5,
        // giving offset x -0.5, and Update then places it at 1 - (-0.5) = 1.5 again.
        SourceMeshPositionOffset        = new Vector2(DEFAULT_MESH_VERTICES[0].x - mNewVertices[0].x, mNewVertices[0].z - DEFAULT_MESH_VERTICES[0].z);
        
        // Converts back to pixels, e.g. 0.5 × 512 = 256 wide.
        PixelTextureSize                = new Vector2(SourceTextureSize.x * mMaterial.mainTexture.width, SourceTextureSize.y * mMaterial.mainTexture.height);
        PixelTexturePosition            = new Vector2(SourceTexturePosition.x * mMaterial.mainTexture.width, SourceTexturePosition.y * mMaterial.mainTexture.height);
    }
}

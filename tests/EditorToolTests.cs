/*
 * Checks the mesh and texture tools on edit-mode frames. MeshMaker reads a sprite's UV rectangle
 * back as pixels and writes edited pixels, offsets and flips into the mesh. CombineMeshProcess
 * merges children, TextureMaker builds a quad, TextureModifier sets material scale and offset, and
 * MeshButton previews its states. Each test loads the menu scene, builds its objects with Sprite
 * over a flat quad and a 256-pixel texture, then calls EngineHost.RunEditorFrame so the tools act.
 * Pixel rows are counted down from the top of the texture, so a v of 0.75 reads as pixel row 64.
 */
using UnityEngine;
using Xunit;

/// <summary>The editor tools, on editor frames (Application.isPlaying false).</summary>
public class EditorToolTests
{
    /// <summary>
    /// Four corners of a 2 × 2 square in the XZ plane; vertex 0, (1, 0, 1), is the one the offset
    /// assertions trace.
    /// </summary>
    private static readonly Vector3[] FLAT_QUAD = { new Vector3(1, 0, 1), new Vector3(-1, 0, 1), new Vector3(1, 0, -1), new Vector3(-1, 0, -1) };

    /// <summary>
    /// The uv arguments map one to one onto the four vertices; the combine test passes none.
    /// </summary>
    private static GameObject Sprite(string name, params Vector2[] uv)
    {
        GameObject go = new GameObject(name);
        Mesh mesh = new Mesh();
        mesh.vertices = FLAT_QUAD;
        mesh.uv = uv;
        go.AddComponent<MeshFilter>().sharedMesh = mesh;
        go.AddComponent<MeshRenderer>().sharedMaterial = Textured();
        return go;
    }

    /// <summary>
    /// A fresh 256 × 256 texture for each call, which fixes the pixel scale: one pixel is 1/256 of
    /// a UV unit.
    /// </summary>
    private static Material Textured()
    {
        Material material = new Material();
        material.mainTexture = new Texture(256, 256);
        return material;
    }

    [Fact]
    public void MeshMakerReadsTheMeshBackThenWritesThePixelRectangle()
    {
        Game.Load("1_MenuScene");
        GameObject go = Sprite("Sprite", new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.75f), new Vector2(0.5f, 0.75f));
        MeshMaker maker = go.AddComponent<MeshMaker>();
        EngineHost.RunEditorFrame();
        // Worked out: u 0.25 × 256 = 64, and the top edge v 0.75 lies 1 − 0.75 = 0.25 down from
        // the top, which is 64 pixels. The width and height are both 0.25 × 256 = 64.
        Assert.Equal(new Vector2(64, 64), maker.PixelTexturePosition);
        Assert.Equal(new Vector2(64, 64), maker.PixelTextureSize);
        Assert.Equal(Vector3.zero, maker.SourceMeshPositionOffset);

        maker.PixelTexturePosition = new Vector2(0, 0);
        maker.PixelTextureSize = new Vector2(128, 64);
        maker.SourceMeshPositionOffset = new Vector3(1, 2, 3);
        EngineHost.RunEditorFrame();
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        // Position (0, 0) with size (128, 64) gives u from 0 to 128/256 = 0.5, and v from 1 down
        // to 1 − 64/256 = 0.75.
        Assert.Equal(new[] { new Vector2(0, 0.75f), new Vector2(0.5f, 0.75f), new Vector2(0, 1), new Vector2(0.5f, 1) }, mesh.uv);
        // Vertex 0 starts at (1, 0, 1); the expected (0, 2, 4) subtracts the x part of the offset
        // and adds the y and z parts.
        Assert.Equal(new Vector3(0, 2, 4), mesh.vertices[0]);
        maker.FlipHorizontal = true;
        EngineHost.RunEditorFrame();
        // Flipping swaps the u values of each left and right pair and leaves v alone.
        Assert.Equal(new[] { new Vector2(0.5f, 0.75f), new Vector2(0, 0.75f), new Vector2(0.5f, 1), new Vector2(0, 1) }, mesh.uv);

        // A second tool on another mesh keeps to its own vertices, and this one to its own.
        GameObject other = Sprite("Other", mesh.uv);
        // Vertex 0 at (5, 5, 5) differs from this mesh's, so one tool writing its vertices into
        // the other mesh would show here. The two frames let each tool run after the other.
        other.GetComponent<MeshFilter>().sharedMesh.vertices = new[] { new Vector3(5, 5, 5), Vector3.zero, Vector3.zero, Vector3.zero };
        other.AddComponent<MeshMaker>();
        EngineHost.RunEditorFrame();
        EngineHost.RunEditorFrame();
        Assert.Equal(new Vector3(0, 2, 4), mesh.vertices[0]);
        Assert.Equal(new Vector3(5, 5, 5), other.GetComponent<MeshFilter>().sharedMesh.vertices[0]);
    }

    [Fact]
    public void CombineMeshProcessMergesEnabledChildrenIntoTheParent()
    {
        Game.Load("1_MenuScene");
        GameObject parent = new GameObject("Parent");
        parent.transform.position = new Vector3(10, 0, 0);
        GameObject[] children = { Sprite("A"), Sprite("B"), Sprite("C") };
        for (int i = 0; i < children.Length; i++)
        {
            children[i].transform.parent = parent.transform;
            children[i].transform.localPosition = new Vector3(0, i, 0);
        }
        children[2].renderer.enabled = false;
        MeshMaker.CombineMeshProcess(parent);
        Mesh combined = parent.GetComponent<MeshFilter>().sharedMesh;
        // The two visible children have four vertices each, giving 8; the disabled third child is
        // left out.
        Assert.Equal(8, combined.vertices.Length);
        // Vertex 5 is child B's vertex 1, (-1, 0, 1), raised by B's local y of 1. The parent's x
        // of 10 is not added, so the vertices stay in the parent's local space.
        Assert.Equal(new Vector3(-1, 1, 1), combined.vertices[5]);
        // The merged children stop rendering, while the parent keeps its position and takes the
        // first child's material.
        Assert.False(children[0].renderer.enabled || children[1].renderer.enabled);
        Assert.Same(children[0].renderer.sharedMaterial, parent.renderer.sharedMaterial);
        Assert.Equal(new Vector3(10, 0, 0), parent.transform.position);
    }

    [Fact]
    public void TextureMakerBuildsAQuadThenMapsThePixelRectangle()
    {
        Game.Load("1_MenuScene");
        GameObject go = new GameObject("Quad");
        TextureMaker maker = go.AddComponent<TextureMaker>();
        EngineHost.RunEditorFrame();
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        // With no mesh yet, the tool builds the same quad as FLAT_QUAD, as two triangles of six
        // indices.
        Assert.Equal(FLAT_QUAD, mesh.vertices);
        Assert.Equal(6, mesh.triangles.Length);
        go.renderer.sharedMaterial = Textured();
        EngineHost.RunEditorFrame();
        // Once a texture is present, the pixel rectangle reads as the whole 256 × 256 texture.
        Assert.Equal(new Vector2(256, 256), maker.PixelTextureSize);

        maker.PixelTexturePosition = new Vector2(64, 0);
        maker.PixelTextureSize = new Vector2(64, 128);
        maker.SourceMeshPositionOffset = new Vector2(1, 2);
        EngineHost.RunEditorFrame();
        // u runs from 64/256 = 0.25 to 128/256 = 0.5, and a 128-pixel height from the top gives v
        // from 1 − 0.5 = 0.5 to 1.
        Assert.Equal(new[] { new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.25f, 1), new Vector2(0.5f, 1) }, mesh.uv);
        // The Vector2 offset (1, 2) lands on x and z, so vertex 0 (1, 0, 1) becomes (1 − 1, 0, 1 +
        // 2) = (0, 0, 3).
        Assert.Equal(new Vector3(0, 0, 3), mesh.vertices[0]);

        // A quad that an earlier offset moved reads that offset back, and the first quad stays.
        GameObject moved = Sprite("Moved", mesh.uv);
        // Copies the already moved vertices, so the new tool can only find the offset in the mesh
        // itself.
        moved.GetComponent<MeshFilter>().sharedMesh.vertices = mesh.vertices;
        TextureMaker moved_maker = moved.AddComponent<TextureMaker>();
        EngineHost.RunEditorFrame();
        Assert.Equal(new Vector2(1, 2), moved_maker.SourceMeshPositionOffset);
        // A second frame checks that the read-back offset is not applied again to either mesh.
        EngineHost.RunEditorFrame();
        Assert.Equal(new Vector3(0, 0, 3), mesh.vertices[0]);
        Assert.Equal(new Vector3(0, 0, 3), moved.GetComponent<MeshFilter>().sharedMesh.vertices[0]);
    }

    [Fact]
    public void TextureModifierSetsScaleAndOffsetFromThePixelWindow()
    {
        Game.Load("1_MenuScene");
        GameObject go = Sprite("Window");
        TextureModifier modifier = go.AddComponent<TextureModifier>();
        modifier.SourceSizeInPixel = new Vector2(64, 64);
        modifier.SourcePositionInPixel = new Vector2(32, 32);
        EngineHost.RunEditorFrame();
        // A 64-pixel window on 256 pixels gives a scale of 0.25 and an x offset of 32/256 = 0.125.
        Assert.Equal(new Vector2(0.25f, 0.25f), go.renderer.sharedMaterial.mainTextureScale);
        // The y offset counts from the bottom: 1 − (32 + 64)/256 = 0.625.
        Assert.Equal(new Vector2(0.125f, 0.625f), go.renderer.sharedMaterial.mainTextureOffset);
        modifier.SourceSizeInPixel = new Vector2(0, 64);
        EngineHost.RunEditorFrame();
        // A zero width does not give a zero scale; x falls back to 1.
        Assert.Equal(1f, go.renderer.sharedMaterial.mainTextureScale.x);
    }

    [Fact]
    public void MeshButtonShowsTheChosenStateInTheEditor()
    {
        Game.Load("1_MenuScene");
        GameObject go = Sprite("Button", new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f));
        MeshButton button = go.AddComponent<MeshButton>();
        // The UV shifts for each state, added to the mesh's resting corner (0, 0).
        button.mDownOffset = new Vector2(0.5f, 0);
        button.mOverOffset = new Vector2(0, 0.5f);
        ButtonState[] states = { ButtonState.ButtonDown, ButtonState.ButtonOver, ButtonState.ButtonDefault };
        // The expected uv[0] for each state is the down offset, then the over offset, then the
        // resting corner again.
        Vector2[] corners = { new Vector2(0.5f, 0), new Vector2(0, 0.5f), new Vector2(0, 0) };
        for (int i = 0; i < states.Length; i++)
        {
            button.ShowDownState = states[i];
            EngineHost.RunEditorFrame();
            Assert.Equal(corners[i], go.GetComponent<MeshFilter>().sharedMesh.uv[0]);
        }
    }
}

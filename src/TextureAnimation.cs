/*
 * Plays a sprite sheet by moving the material's texture offset from tile to tile, reading the
 * first tile's position and size from the material's offset and scale at Start. Update builds up
 * time scaled by FrameSpeed, advances one frame each time that total passes 1, and wraps after
 * SpriteCols times SpriteRows frames.
 */
using UnityEngine;

public class TextureAnimation : MonoBehaviour
{
    public int SpriteCols = 1;
    public int SpriteRows = 1;
    public int FrameSpeed = 12;
    
    private int mCurrentFrame;
    private float mFrameDeltaTime = 0f;
    private Material mTextureMaterial;
    
    private float mSpriteInitialTileX;
    private float mSpriteInitialTileWidth;
    
    private float mSpriteInitialTileY;
    private float mSpriteInitialTileHeight;
    
    private void Start() 
    {
        // renderer.material gives this object its own material instance, so other objects using
        // the material keep their offset.
        mTextureMaterial = renderer.material;
        
        mSpriteInitialTileX      = mTextureMaterial.mainTextureOffset.x;
        mSpriteInitialTileWidth  = mTextureMaterial.mainTextureScale.x;
        
        mSpriteInitialTileY      = mTextureMaterial.mainTextureOffset.y;
        mSpriteInitialTileHeight = mTextureMaterial.mainTextureScale.y;
        
        // Kept at 1 or more so the modulo and division below never see zero.
        if (FrameSpeed < 1) FrameSpeed = 1;                
        if (SpriteCols < 1) SpriteCols = 1;                
        if (SpriteRows < 1) SpriteRows = 1;
    }
    
    private void Update() 
    {
        // The frame that advances adds no time: FrameSpeed 12 at 60 frames per second adds 0.2 per
        // frame, passes 1 after six additions and advances on the seventh, about every 0.117 s.
        if(mFrameDeltaTime > 1f)
        {
            mCurrentFrame = (mCurrentFrame + 1 >= (SpriteCols * SpriteRows)) ? 0 : mCurrentFrame + 1;  
            
            mFrameDeltaTime = 0f;
        }
        else
        {
            mFrameDeltaTime += FrameSpeed * Time.deltaTime;
        }
        
        float tile_x_coord = mSpriteInitialTileX + mSpriteInitialTileWidth * (mCurrentFrame % SpriteCols);
        // Rows run downward from the first tile: with 4 columns, frame 5 is column 1, row 1, so
        // the offset lies one tile right and one tile down.
        float tile_y_coord = mSpriteInitialTileY - mSpriteInitialTileHeight * Mathf.Floor((mCurrentFrame/SpriteCols));
        
        mTextureMaterial.mainTextureOffset = new Vector2(tile_x_coord, tile_y_coord);
    }
}

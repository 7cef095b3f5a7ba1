/*
 * A button with a text label that gives visual feedback on touch. Pressing turns the text cyan and
 * enlarges it. Hovering turns it white. Releasing outside or completing a tap restores the colour
 * captured in Start. Every handler skips its work when ButtonText is unassigned.
 */
using UnityEngine;

public class NavBtn : SimpleButton 
{
	public TextMesh ButtonText;
    protected Color mOriginalTextColor;
	
	public override void Start()
	{
		if(ButtonText != null)
		{			
			// The colour is read from the shared material before any handler creates a per-object
			// material, so it holds the authored colour.
			mOriginalTextColor = ButtonText.renderer.sharedMaterial.color;
		}
	}	
	
	public override void HandleTouchDown()
	{
		if(ButtonText != null)
		{
			ButtonText.renderer.material.color = Color.cyan;
            // On a TextMesh, a fontSize of 0 means the font's own default size, so the other
            // handlers use 0 to undo this enlargement.
            ButtonText.fontSize = 128;
		}
	}
	
	public override void HandleTouchOut()
	{
		if(ButtonText != null)
		{
			ButtonText.renderer.material.color = mOriginalTextColor;
            ButtonText.fontSize = 0;
		}
	}
    
    public override void HandleTouchOver()
	{
		if(ButtonText != null)
		{
			ButtonText.renderer.material.color = Color.white;
            ButtonText.fontSize = 0;
		}
	}
	
	public override void HandleTouchHit()
	{
		if(ButtonText != null)
		{
			ButtonText.renderer.sharedMaterial.color= mOriginalTextColor;
            ButtonText.fontSize = 0;
		}
	}
}

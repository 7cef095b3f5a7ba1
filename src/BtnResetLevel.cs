/*
 * Restart button that grays its material slightly while pressed and restores it when the touch is
 * released or slides off. A tap pauses the game and opens a confirmation popup.
 */
using UnityEngine;

public class BtnResetLevel : SimpleButton
{
	//-- Constants
	private const float BUTTON_NORMAL = 0f;
	private const float BUTTON_HEIGHLIGHT = 0.2f;

	//-- References.
	public GameManager GameMgr;
	public PopupScript PopupObject;

	//-- Events
	public override void HandleTouchDown()
	{
		base.HandleTouchDown();

		if( renderer.material.HasProperty("_GrayAmount")) {	
			renderer.material.SetFloat("_GrayAmount", BUTTON_HEIGHLIGHT);	
		}
	}
	public override void HandleTouchOut()
	{
		base.HandleTouchOut();

		if( renderer.material.HasProperty("_GrayAmount")) {	
			renderer.material.SetFloat("_GrayAmount", BUTTON_NORMAL);	
		}
	}
	public override void HandleTouchHit()
	{
		base.HandleTouchHit();

		if( renderer.material.HasProperty("_GrayAmount")) {	
			renderer.material.SetFloat("_GrayAmount", BUTTON_NORMAL);	
		}
		GameMgr.Pause(true);
		// Pausing first stops tweens and board input while the popup is up. The popup receives
		// ResetGame and UnPause as its two callbacks.
		PopupObject.PopupEnable("Restart Level ?", GameMgr.ResetGame, UnPause);
	}
	private void UnPause()
	{
		GameMgr.Pause(false);
	}
}

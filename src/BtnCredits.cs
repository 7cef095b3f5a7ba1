/*
 * A navigation button that runs the base text reset on a tap, then opens the Credits overlay
 * screen.
 */
using UnityEngine;

public class BtnCredits : NavBtn 
{
    public OverlayManager OverlayScreen;
    public override void HandleTouchHit()
	{
        base.HandleTouchHit();
		OverlayScreen.ShowScreen(ScreenNames.Credits);
    }
}

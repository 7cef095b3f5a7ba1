/*
 * A navigation button that runs the base text reset on a tap, then opens the About overlay screen.
 */
using UnityEngine;

public class BtnAbout : NavBtn 
{
    public OverlayManager OverlayScreen;
    public override void HandleTouchHit()
	{
        base.HandleTouchHit();
        OverlayScreen.ShowScreen(ScreenNames.About);
    }
}

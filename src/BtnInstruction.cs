/*
 * A navigation button that runs the base text reset on a tap, then opens the Instruction overlay
 * screen.
 */
using UnityEngine;

public class BtnInstruction : NavBtn 
{
    public OverlayManager OverlayScreen;
    public override void HandleTouchHit()
	{
        base.HandleTouchHit();
		OverlayScreen.ShowScreen(ScreenNames.Instruction);
    }
}

/*
 * A reset button that opens the overlay's reset confirmation. It derives from SimpleButton rather
 * than NavBtn, so it has no ButtonText handling.
 */
using UnityEngine;

public class BtnReset : SimpleButton 
{
    public OverlayManager OverlayScreen;
    
    public override void HandleTouchHit()
	{
        base.HandleTouchHit();
		OverlayScreen.ShowScreen(ScreenNames.Reset);
    }
}

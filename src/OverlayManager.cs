/*
 * Manages a full-screen overlay that replaces the navigation menu with one of the info screens or
 * with a reset confirmation. ShowScreen hides every navigation object, turns on the overlay and
 * its back button, and then enables the requested screen. The overlay is itself a button: a tap on
 * it resets level progress if the reset screen is showing, then calls HideScreen, which restores
 * the navigation objects and deactivates the overlay's whole hierarchy.
 */
using UnityEngine;

public enum ScreenNames
{
	None,
	Instruction,
	About,
	Credits,
	Reset,
}

public class OverlayManager : SimpleButton 
{
    public GameObject BackButton;
    public GameObject AboutScreen;
    public GameObject CreditsScreen;
    public GameObject InstructionScreen;
    public GameObject[] NavObjects;

    ScreenNames CurrentScreen = ScreenNames.None;
    
    public void ShowScreen(ScreenNames screenName)
    {
        CurrentScreen = screenName;
        
        // Null slots in NavObjects are skipped, but the array itself must be assigned.
        for(int i=0; i< NavObjects.Length; i++)
        {
            if(NavObjects[i] != null) NavObjects[i].SetActiveRecursively(false);
        }
        
		// With ScreenNames.None, no case matches, so only the overlay and its back button come on.
		gameObject.active= true;
        BackButton.active = true;
        
		switch(CurrentScreen)
		{			
			case ScreenNames.Instruction:
                if(InstructionScreen != null) InstructionScreen.SetActiveRecursively(true);
                break;
            case ScreenNames.About: 
                if(AboutScreen != null) AboutScreen.SetActiveRecursively(true);
                break;
            case ScreenNames.Credits:    
                if(CreditsScreen != null) CreditsScreen.SetActiveRecursively(true);
                break;
			// The reset screen has no separate object. Activating this object's whole hierarchy
			// reveals its child confirmation content.
			case ScreenNames.Reset:
				//Active Reset Popup
				gameObject.SetActiveRecursively(true);			
                break;			
		}
    }

    public void HideScreen()
    {
		//Turn On
        for(int i=0; i< NavObjects.Length; i++)
        {
            if(NavObjects[i] != null) NavObjects[i].SetActiveRecursively(true);
        }		
        
		gameObject.SetActiveRecursively(false);
    }
	
	public override void HandleTouchHit()
	{
        base.HandleTouchHit();
        // CurrentScreen is set only in ShowScreen, so this reset runs only when the last screen
        // shown was the reset confirmation.
        if(CurrentScreen == ScreenNames.Reset)
        {
        	MyStaticInfo.ResetLevelProgress();
			Debug.Log("Game Reset Confirmed !!!");
        }
		HideScreen();
	}
}

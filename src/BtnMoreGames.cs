/*
 * A navigation button that opens an external page in the browser, and is greyed out and
 * untouchable while the device has no network. Each frame in play mode, Update checks network
 * reachability and switches the button between a dimmed state and a normal state. The dimmed state
 * sets alpha 0.3 and turns off the collider. The normal state sets alpha 1 and turns the collider
 * back on. Tapping runs the base text reset and then hands the link to the platform.
 */
using UnityEngine;

public class BtnMoreGames : NavBtn {
   
    Color BaseColor;
    
    public override void Start ()
    {
        base.Start();
    }

	public override void Update () 
    {
        base.Update();

        if(Application.isPlaying)
        {        
            // Turning off the collider stops touch hits from reaching this button while offline.
            // The alpha only shows the state to the player.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Both the button and its text are faded only when the material's shader exposes
                // "_AlphaAmount". The collider is switched either way.
                if (renderer.material.HasProperty("_AlphaAmount"))
                {
                    renderer.material.SetFloat ("_AlphaAmount", 0.3f);
                    if(ButtonText != null) ButtonText.renderer.material.color  = new Color ( ButtonText.renderer.material.color.r,  ButtonText.renderer.material.color.g, ButtonText.renderer.material.color.b, 0.3f);
                }                             
                collider.enabled = false;
            }
            else
            {
                if (renderer.material.HasProperty("_AlphaAmount"))
                {
                    renderer.material.SetFloat ("_AlphaAmount", 1f);
                    if(ButtonText != null) ButtonText.renderer.material.color  = new Color ( ButtonText.renderer.material.color.r,  ButtonText.renderer.material.color.g, ButtonText.renderer.material.color.b, 1f);
                }                             
                collider.enabled = true;
            }
        }
	}
    
    /// <summary>
    /// The tap only gets here while online, because the collider is off whenever Update finds the
    /// device offline.
    /// </summary>
    public override void HandleTouchHit()
	{
        base.HandleTouchHit();
		Application.OpenURL("http://games.example/mobilegames.html");
    }
}

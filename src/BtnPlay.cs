/*
 * The main Play button. While it is idle, its text pulses between its starting scale and 1.2 times
 * that scale. Pressing it freezes the text green at full size. Letting go outside the button
 * restores the colour and resumes the pulse. A completed tap loads the game scene by name. It
 * overrides the NavBtn touch handlers without calling them, so the font-size changes in NavBtn do
 * not apply here. Start still calls the base method so that the original text colour is captured.
 */
using UnityEngine;

public class BtnPlay : NavBtn
{
	Vector3 mScaleInit;
	Vector3 mScaleEnd;
	float lerpTime;
	float lerpSpeed;
	bool isPressed =false;
	
	public override void Start ()
    {
        base.Start();
        if(Application.isPlaying)
        {
			 
			isPressed = false;
			lerpTime = 0f;
			lerpSpeed = 2f;
			// ButtonText is read here without a null check, so it must be assigned even though
			// Update tests it.
			mScaleInit = ButtonText.transform.localScale;
			mScaleEnd = ButtonText.transform.localScale * 1.2f;
        }
    }
	
	public override void Update ()
    {
        base.Update();
        if(Application.isPlaying && ButtonText && !isPressed)
        {
			// With lerpSpeed 2, a sweep from 0 to 1 takes about half a second. lerpTime can
			// overshoot slightly, for example to 1.03, before the direction flips. Vector3.Lerp
			// clamps t to the range 0 to 1, so the scale simply holds at the end during that
			// overshoot.
			if(lerpTime > 1.0f || lerpTime < 0f)
			{
				lerpSpeed = -lerpSpeed;
			}
			
			lerpTime  += lerpSpeed * Time.deltaTime;
			
			ButtonText.transform.localScale = Vector3.Lerp(mScaleInit, mScaleEnd, lerpTime);
		}
	}	
	
	public override void HandleTouchDown()
	{
		ButtonText.renderer.material.color = Color.green;
        ButtonText.transform.localScale = mScaleEnd;
		isPressed = true;
		// Setting lerpTime to 1 makes the pulse resume from the enlarged end after a touch-out.
		lerpTime = 1.0f;
	}
	
	public override void HandleTouchOut()
	{		
			ButtonText.renderer.sharedMaterial.color= mOriginalTextColor;
			isPressed = false;
	}
	
	public override void HandleTouchHit()
	{
        ButtonText.renderer.sharedMaterial.color= mOriginalTextColor;
        isPressed = false;
		// The scene is loaded by name, so it must be included in the build's scene list.
		Application.LoadLevel("2_GameScene");	
	}
}

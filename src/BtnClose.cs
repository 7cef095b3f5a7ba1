/*
 * Returns to the menu scene once the base button has handled the tap.
 */
using UnityEngine;

public class BtnClose : SimpleButton
{
	public override void HandleTouchHit()
	{
		base.HandleTouchHit();

		Application.LoadLevel("1_MenuScene");
	}
}

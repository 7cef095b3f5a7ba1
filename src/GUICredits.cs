/*
 * Draws the credits as three immediate-mode GUI label columns of 600 by 500 pixels each, starting
 * at ScrollPosition. Drawing happens only while the private UseGUIText flag is true. DisableTexts
 * is not used by the code shown here.
 */
using UnityEngine;

public class GUICredits : MonoBehaviour 
{
	public GameObject[] DisableTexts;
	
	public string ScrollContentTextCol01;
	public string ScrollContentTextCol02;
	public string ScrollContentTextCol03;
	
	public Vector2 ScrollPosition;
	public GUIStyle ScrollStyle;
		
	private bool UseGUIText = false;
	void Start()
	{		
	}

	void OnGUI()
	{
		if (UseGUIText)
		{
			GUILayout.BeginArea(new Rect(ScrollPosition.x, ScrollPosition.y, 600, 500));
			GUILayout.Label(ScrollContentTextCol01, ScrollStyle, GUILayout.ExpandHeight(true));
			GUILayout.EndArea();
			
			// The second and third columns sit 112 and 224 pixels to the right. Each area is 600
			// pixels wide, so the areas overlap, and the text in each column must fit within 112
			// pixels to avoid colliding.
			GUILayout.BeginArea(new Rect(ScrollPosition.x+112, ScrollPosition.y, 600, 500));
			GUILayout.Label(ScrollContentTextCol02, ScrollStyle, GUILayout.ExpandHeight(true));
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect(ScrollPosition.x+224, ScrollPosition.y, 600, 500));
			GUILayout.Label(ScrollContentTextCol03, ScrollStyle, GUILayout.ExpandHeight(true));
			GUILayout.EndArea();
		}
	}
}

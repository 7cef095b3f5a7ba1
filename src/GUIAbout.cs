/*
 * Draws the About text as a 600 by 500 immediate-mode GUI label at ScrollPosition. It draws only
 * while the private UseGUIText flag is true.
 */
using UnityEngine;

public class GUIAbout : MonoBehaviour 
{
    public GameObject TextTexture;
	public string ScrollContentText;
	
	public Vector2 ScrollPosition;
	public GUIStyle ScrollStyle;
		
	private bool UseGUIText = false;

	void Start () 
	{		
	}

	void OnGUI()
	{
		if (UseGUIText)
		{
			GUILayout.BeginArea(new Rect(ScrollPosition.x, ScrollPosition.y, 600, 500));
			GUILayout.Label(ScrollContentText, ScrollStyle, GUILayout.ExpandHeight(true));
			GUILayout.EndArea();
		}
	}
}

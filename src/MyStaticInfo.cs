/*
 * Keeps one persistent object across scene loads and stores the highest unlocked level in
 * PlayerPrefs. The static property and the two static methods can be used without an instance.
 * Reading from PlayerPrefs happens only in Start, with a default of 1.
 */
using UnityEngine;

public class MyStaticInfo : MonoBehaviour {
	
	static bool Created = false;
    
    public static int UnlockedLevel{get;set;}

	public bool DisableGameCenter = false;	
	
	public const string LEVEL_PROGRESS = "GIVER_PLAYSETS_LEVEL_PROGRESS";
	
	void Awake () 
	{
		// The static Created flag makes the first instance survive scene changes. Any later copy,
		// for example one in a scene that is reloaded, destroys itself.
		if (!Created)
		{
			DontDestroyOnLoad(transform.gameObject);
			Created = true;
		} 
		else 
		{
			Destroy(this.gameObject);
		}
	}
    
	void Start () 
	{
		UnlockedLevel = PlayerPrefs.GetInt(LEVEL_PROGRESS, 1);
	}	
	
	void Update () 
	{
		HandleScreenTile();            
	}
	
	void HandleScreenTile()
	{
		    
	}

	public static void SaveLevelProgress(int iLevelUnlocked)
	{
		UnlockedLevel = iLevelUnlocked;
		// PlayerPrefs.Save writes to storage at once instead of waiting for the application to
		// quit.
		PlayerPrefs.SetInt (LEVEL_PROGRESS, UnlockedLevel);
		PlayerPrefs.Save ();
	}        
	
	public static void ResetLevelProgress()
	{
		UnlockedLevel = 1;
		PlayerPrefs.SetInt (LEVEL_PROGRESS, UnlockedLevel);
		PlayerPrefs.Save ();
	}    
}

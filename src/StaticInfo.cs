/*
 * Keeps one object alive across scene loads and holds the unlocked level, which is read from and
 * saved to PlayerPrefs under LEVEL_PROGRESS.
 */
using UnityEngine;

public class StaticInfo : MonoBehaviour
{
    public const string LEVEL_PROGRESS = "GIVER_TELROVEX_LEVEL_PROGRESS";
    public static int UnlockedLevel = 0;
    /// <summary>
    /// Static, so it is shared by every copy: the first copy to wake keeps itself across loads, and
    /// later copies destroy themselves.
    /// </summary>
    static bool Created = false;
    
    private void Awake() 
    {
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
    
    // Use this for initialization
    private void Start()
    {
        // Defaults to 1 when nothing has been saved.
        UnlockedLevel = PlayerPrefs.GetInt(LEVEL_PROGRESS, 1);
    }
    
    // Update is called once per frame
    private void Update()
    {
        HandleScreenTile();
    }
    
    private void HandleScreenTile()
    {
        
    }
    
    public static void SaveLevelProgress(int iLevelUnlocked)
    {
        UnlockedLevel = iLevelUnlocked;
        PlayerPrefs.SetInt(LEVEL_PROGRESS, UnlockedLevel);
        // Writes the preferences to storage now instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public static void ResetLevelProgress()
    {
        // Resets to 1, the same value Start uses when nothing is saved.
        UnlockedLevel = 1;
        PlayerPrefs.SetInt(LEVEL_PROGRESS, UnlockedLevel);
        PlayerPrefs.Save();
    }
}

/*
 * Shows an achievement line by appending it to a TextMesh and activating the popup. It clears and
 * hides the popup five seconds after each Show call, and opens the achievement screen through
 * SocialManager when tapped.
 */
using System.Collections;
using UnityEngine;

public class AchievementPopup : SimpleButton
{
    public TextMesh DisplayText;

    public override void HandleTouchHit()
    {
        base.HandleTouchHit ();
        
        SocialManager.Instance.ShowAchievementUI();
    }
    
    public void Show(string achievementText)
    {
        if (achievementText != null && achievementText.Length > 0)
        {
            // Text is appended rather than replaced; Hide resets it to empty, so the next Show
            // begins clean.
            DisplayText.text += achievementText;
            gameObject.SetActiveRecursively(true);
        }
        
        StartCoroutine(AutoHide());
    }
    
    private IEnumerator AutoHide()
    {
        yield return new WaitForSeconds(5);
        Hide();
    }
    
    public void Hide()        
    {
        DisplayText.text = string.Empty;
        gameObject.SetActiveRecursively(false);
    }
    
    
}

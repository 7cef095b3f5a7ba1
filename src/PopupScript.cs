using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupScript : MonoBehaviour 
{
    public delegate void PopupAction();
    
    public PopupAction ConfirmActionDelegate;
    public PopupAction CancelActionDelegate;
    public TextMesh PopupText;
    public AchievementPopup AchPopup;
    
    /// <summary>
    /// Original child colours, keyed by child name. Each child needs a renderer and a unique name.
    /// </summary>
    private Dictionary<string, Color> mChildColors;
    
    private float mFadeDuration = 0.5f;
    private bool mIsFading = false;
    
    private void Awake() 
    {
        mIsFading = false;
        
        mFadeDuration = 0.5f;
        
        mChildColors = new Dictionary<string, Color>();
        
        // Memorize childs so that there are no GetComponent calls in the running time 
        foreach (Transform child in transform)
        {
            // Add throws on a duplicate child name.
            mChildColors.Add(child.name, child.renderer.material.color);
        }
    }
    
    // Only call Enable when it is disabled
    public void PopupEnable(string popup_text, PopupAction action_delegate, PopupAction cancel_delegate)
    {
        // A font size of 0 keeps the current size. The fade uses the duration set last, which is
        // 0.5 at first.
        PopupEnable(popup_text, 0, mFadeDuration, action_delegate, cancel_delegate);
    }
    
    public void PopupEnable(string popup_text, int font_size, float fade_time,
                       PopupAction action_delegate, PopupAction cancel_delegate)
    {
        // Inits Parameters
        ConfirmActionDelegate   = action_delegate;
        CancelActionDelegate    = cancel_delegate;
        
        // Popup text setting
        if (!string.IsNullOrEmpty(popup_text)) PopupText.text = popup_text;
        if (font_size > 0) PopupText.fontSize = font_size;
        
        // Show the popup
        gameObject.SetActiveRecursively(true);
        
        // Fade in
        mFadeDuration = fade_time;
        // No second fade starts while one is running, so two coroutines never write colours
        // together.
        if (mFadeDuration > 0 && !mIsFading)
        {
            StartCoroutine(Fade(FadeMode.FadeIn, mFadeDuration));
        }
    }
    
    // Only call Disable when it is enabled
    private void PopupDisable()
    {
        // A disable request during a fade is ignored.
        if (!mIsFading)
        {
            // Fade out and Hide the popup
            if (mFadeDuration > 0)
            {
                StartCoroutine(Fade(FadeMode.FadeOut, mFadeDuration));
            }
            else
            {
                gameObject.SetActiveRecursively(false);
            }
            
            // The achievement popup is hidden straight away, whether or not a fade runs. AchPopup
            // must be assigned.
            AchPopup.Hide();
        }
    }
    
    public void PopupCancel()
    {
        // During a fade the delegate is skipped, and PopupDisable also ignores the call, so the
        // whole tap is dropped.
        if (!mIsFading && CancelActionDelegate != null)
        {
            CancelActionDelegate.Invoke();
        }
        
        PopupDisable();
    }
    
    public void PopupConfirm()
    {
        if (!mIsFading && ConfirmActionDelegate != null)
        {
            ConfirmActionDelegate.Invoke();
        }
        
        PopupDisable();
    }
    
    private IEnumerator Fade(FadeMode fade_mode, float fade_duration)  
    { 
        // Time.time follows timeScale, so a timeScale of 0 freezes the fade.
        float startTime = Time.time;
        
        mIsFading = true;
        
        while(Time.time - startTime < fade_duration)
        {  
           // At 0.25 s into a 0.5 s fade the alpha is halfway.
           float fadeTimer = (Time.time - startTime) / fade_duration;
           
           foreach (Transform child in transform)
           {
                // Inactive children are skipped and keep their colours.
                if(child.gameObject.active)
                {
                    // A child added after Start has no entry here, and the lookup throws.
                    Color child_color = mChildColors[child.name];
                    Color child_hidden = new Color(child_color.r, child_color.g, child_color.b, 0);
                    
                    if (fade_mode == FadeMode.FadeIn)
                        child.renderer.material.color = Color.Lerp(child_hidden, child_color, fadeTimer);
                    else
                        child.renderer.material.color = Color.Lerp(child_color, child_hidden, fadeTimer);
                }
           }
           
           yield return 0;
        }        
        
        mIsFading = false;
        
        // Each faded child ends on its own colour: in full after a fade-in, and ready for the
        // next show after a fade-out, which hides the popup.
        foreach (Transform child in transform)
        {
            if (child.gameObject.active) child.renderer.material.color = mChildColors[child.name];
        }
        
        if (fade_mode == FadeMode.FadeOut)
        {
            // A fade-out ends by deactivating the popup.
            gameObject.SetActiveRecursively(false);
        }
    }
}

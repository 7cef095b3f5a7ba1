/*
 * Runs the in-game heads-up display: a two-minute countdown, a score counter that rolls toward the
 * real score, and a progress bar. It also decides when the round ends. AddScore only raises the
 * target score, and Update moves the displayed value toward it a step per frame. Running out of
 * time brings up the loss popup. Reaching the score total either brings up the win popup or starts
 * flashing a hint, depending on GameManager.CheckCollection. Both popups reset the game through
 * GameMgr.ResetGame. ResetHUD restarts the clock and clears the hint and colours.
 */
using UnityEngine;
using System.Collections;

public class GameHUD : MonoBehaviour
{
    public GameManager GameMgr;
    public TextMesh TextHint;
    public TextMesh TextTime;
    public TextMesh TextScore;
    public BarScripts2D StatusBar;
    public PopupScript PopupObject;
	
    private static int INIT_GAME_SCORE= 000;    
    private static Color COLOR_DARK_RED = new Color(0.9f, 0.5f, 0.5f);
	
	private Color mOriginalTextColor;
	private bool mHintEnabled;    
    public bool IsPaused{get;set;} 

	private int mGameScore;	
	private int mGameScoreRoller;
	private int mGameTotal;
    private float mGameTotalTime; 
    private float mGameStartTime;
    private float mGameTimeRemain; 

    public long GetTimeUsed()
    {
        // Truncates to whole seconds. For example, 120 minus 37.8 remaining gives 82.
        return (long)(mGameTotalTime - mGameTimeRemain);
    }
	
   	void Awake()
	{	
		// The HUD starts paused. Start then calls ResetHUD, which unpauses it and stamps the start
		// time.
		IsPaused = true;
		mHintEnabled = false;
		mGameStartTime = 0.0f;
		mGameTotalTime = 120.0f;
        mGameTotal = 32000;
		mOriginalTextColor = TextTime.renderer.material.color;
	}
    
    void Start () 
    {        
        ResetHUD();
    }
	
    void Update () 
    {	
		if(!IsPaused)
		{
            // The cast binds before % and /. For example, 75.4 seconds left gives 1 minute and 15
            // seconds, shown as "1:15", and 5.2 seconds left shows as "0:05".
            mGameTimeRemain = mGameTotalTime - (Time.time - mGameStartTime); 
			int iSec = (int)mGameTimeRemain%60;
			int iMin = (int)mGameTimeRemain/60; 
			
			if(iSec <10)
			{
				TextTime.text = iMin+":0" + iSec;
			}
			else
			{
				TextTime.text = iMin+":"+iSec;
			}
            
            // The timer turns red once fewer than 11 seconds remain, which is from about the
            // "0:10" display onward. Only ResetHUD restores the original colour.
            if(mGameTimeRemain < 11f)
            {
                TextTime.renderer.material.color = COLOR_DARK_RED;
            }

            // For example, with a real score of 1500 and a rolled value of 0, the gap is over
            // 1000, so the counter climbs 100 per frame. Within 1000 it climbs 10 per frame, and
            // it is clamped so it never passes mGameScore.
            int iStep =(mGameScore - mGameScoreRoller >1000) ? 100 : 10;
			mGameScoreRoller  = ((mGameScoreRoller+iStep)<mGameScore) ? (mGameScoreRoller + iStep) : mGameScore;
			
			TextScore.text = string.Format("{0:n0}", mGameScoreRoller ) +" / " +string.Format("{0:n0}", mGameTotal) ;
			StatusBar.UpdateValue(mGameScoreRoller);
			
            if(mGameTimeRemain <= 0)
            {
                ShowGameOver();
            }
			else if(mGameScoreRoller >= mGameTotal)
			{
                 if(GameMgr.CheckCollection())
                 {
                    ShowGameWin();   
                 }
                 else if(!mHintEnabled)
                 {
                    ShowHint();
                 }
			}
		}
    }
    
    void ShowGameOver()
    {
        GameMgr.Pause(true);        
        StartCoroutine(ShowLossPopup());
    }

    void ShowGameWin()
    {
        GameMgr.UpdateGameCenter();
        GameMgr.Pause(true);        
		// The flashing hint is cancelled and hidden before the win popup so that it does not keep
		// toggling over it.
		CancelInvoke("FlashHint");
		TextHint.gameObject.active = false;
        GameObject _particle = (GameObject)Object.Instantiate(Resources.Load("ParticleStar"));
        _particle.transform.position = PopupObject.transform.position-Vector3.forward;
        _particle.particleEmitter.Emit();
        
        StartCoroutine(ShowWinPopup());
    }
	
    void UnPause()
    {
        IsPaused = false;
        GameMgr.Pause(false);
    }

    IEnumerator ShowLossPopup()
    {
        GameMgr.AudioManager.PlayAudio(AudioClipName.AUDIO_LOSS);
        yield return new WaitForSeconds(1.2f); 
        PopupObject.PopupEnable("You ran out of time.", GameMgr.ResetGame, null);
    }

    IEnumerator ShowWinPopup()
    {
        GameMgr.AudioManager.PlayAudio(AudioClipName.AUDIO_WIN);
        yield return new WaitForSeconds(1.2f); 
        PopupObject.PopupEnable("Puzzle completed!", GameMgr.ResetGame, null);        
    }
	
	void ShowHint()
	{
		mHintEnabled = true;
        // The hint toggles every 0.3 seconds through a method named by string, so renaming
        // FlashHint breaks both this call and the CancelInvoke calls.
        InvokeRepeating("FlashHint", 0.0f, 0.3f);
	}

	void FlashHint()
	{
		TextHint.gameObject.active = !TextHint.gameObject.active;
	}    

	public void AddScore(int game_score)
	{
		mGameScore = mGameScore + game_score;
	}    

    public void ResetHUD()
    {
        // The clock restarts from Time.time, so the next 120 seconds are counted from this call.
        IsPaused = false;
		mHintEnabled = false;
		mGameScore= INIT_GAME_SCORE;
		mGameScoreRoller=mGameScore;
		mGameStartTime = Time.time;
		
		CancelInvoke("FlashHint");
		TextHint.gameObject.active = false;
		TextTime.renderer.material.color = mOriginalTextColor;
        StatusBar.SetupValue(mGameScore, mGameTotal);
    }    
}

/*
 * Plays one of seven assigned clips, picked by an AudioClipName value, through the AudioSource
 * this component requires. The source is stopped first, so a new sound cuts off the one before it.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    public AudioClip AudioGiver; 
    public AudioClip AudioSwap;
    public AudioClip AudioClear;
    public AudioClip AudioScore;
    public AudioClip AudioCollect;
    public AudioClip AudioLoss;
    public AudioClip AudioWin;
    
    public void PlayAudio(AudioClipName playing_clip)
    {
        audio.Stop(); // stop the current clip
        
        switch (playing_clip)
        {
        case AudioClipName.AUDIO_GIVER:
            audio.PlayOneShot(AudioGiver);
            break;
            
        case AudioClipName.AUDIO_SWAP:
            audio.PlayOneShot(AudioSwap);
            break;
            
        case AudioClipName.AUDIO_CLEAR:
            audio.PlayOneShot(AudioClear);
            break;
            
        case AudioClipName.AUDIO_SCORE:
            audio.PlayOneShot(AudioScore);
            break;
            
        case AudioClipName.AUDIO_COLLECT:
            // The collect clip goes to a temporary source at the world origin, so a later Stop on
            // this object's source leaves it playing; it is skipped while the clip is not ready.
            if (AudioCollect.isReadyToPlay)
            AudioSource.PlayClipAtPoint(AudioCollect, Vector3.zero); // If you need to finish this one clip (not interruptable)
            break;
            
        case AudioClipName.AUDIO_WIN:
            audio.PlayOneShot(AudioWin);
            break;
            
        case AudioClipName.AUDIO_LOSS:
            audio.PlayOneShot(AudioLoss);
            break;
            
        case AudioClipName.AUDIO_NONE: //if no audio is assigned    
            break;
        }
        
        // Runs for every case, AUDIO_NONE included, and starts the source's own clip property,
        // separate from the one-shot clips above.
        audio.Play();
    }
}

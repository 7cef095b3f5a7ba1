/*
 * Names the sound clips that game code passes to the audio manager to play.
 */
using UnityEngine;

public enum AudioClipName
{
    AUDIO_NONE,
    AUDIO_GIVER,
    AUDIO_SWAP,
    AUDIO_CLEAR,
    AUDIO_SCORE,
    AUDIO_COLLECT,
    AUDIO_WIN,
    AUDIO_LOSS
}

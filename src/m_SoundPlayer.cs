/*
 * Plays one m_SoundClip through the object's AudioSource, using the clip's volume modifier times
 * the global volume. Update deactivates the object as soon as the source stops playing.
 */
using System;
using UnityEngine;

public class m_SoundPlayer : MonoBehaviour {

    public m_SoundClip soundClip;
    AudioSource audioSource;

    void OnEnable () {
        audioSource = GetComponent<AudioSource>();
    }
	
	public void PlaySound ()
    {
        audioSource.clip = soundClip.clip;
        audioSource.loop = soundClip.loops;
        audioSource.volume = soundClip.volumeModifier * StaticGameManager.volume;
        audioSource.pitch = 1f;
        
        //Randomize pitch if within range:
        if(soundClip.randomizePitch == true)
        {
            // UnityEngine.Random is written out in full because the System namespace also defines
            // Random.
            audioSource.pitch = UnityEngine.Random.Range(soundClip.pitchMin, soundClip.pitchMax);
        }
        audioSource.Play();
	}

    public void StopSound()
    {
        audioSource.clip = null;
        audioSource.Stop();
        gameObject.SetActive(false);
    }

    void Update()
    {
        // If the object is active but nothing is playing yet, it switches itself off on its next
        // Update. PlaySound must therefore start playback before that, and looping clips keep the
        // object alive until StopSound is called.
        if (audioSource.isPlaying == false)
        {
            StopSound();
        }
    }
}

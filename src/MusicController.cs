using System.Collections.Generic;
using UnityEngine;

//This singleton class is for playing our sweet sweet tunes.

public class MusicController  : MonoBehaviour {

	public static MusicController _instance;
	public float maxVolume = 1;
	public AudioClip MenuMusic; //Our menu music
	public bool playingMenuMusic; //Whether or not the menu is currently playing
	public List<AudioClip> mapTracks; //Our background tracks.

	AudioSource audioSource; //A reference to the audiosource of this object

	//Singleton, don't destroy
	void Awake () {
		DontDestroyOnLoad(gameObject);

		if (_instance == null)
		{
			_instance = this;
		} else
		{
			// Destroy is deferred, so a duplicate still runs the rest of Awake.
			Destroy(gameObject);
		}

		audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
		{
			// Adds an AudioSource when none is attached, so the play methods always have one.
			audioSource = gameObject.AddComponent<AudioSource>();
		}
	}

	//Play the menu music
	public void PlayMenuMusic()
	{
		// StopMusic clears playingMenuMusic, so the flag must be set after it.
		StopMusic();
		playingMenuMusic = true;
		audioSource.clip = MenuMusic;
		audioSource.Play();
	}

	//Stop music
	public void StopMusic()
	{
		playingMenuMusic = false;
		audioSource.Stop();
	}

	//Play music for the chosen map
	public void PlayMapMusic(int index)
	{
		StopMusic();
		// index must lie within mapTracks; there is no wrap or check.
		audioSource.clip = mapTracks[index];
		audioSource.Play();
	}
}

/*
 * Plays named sound effects on pooled player objects from the sibling ObjectPooler and exposes
 * itself through a static singleton. PlaySound finds the clip by name and skips solo clips that
 * are already playing. Otherwise it activates a free pooled object, hands it the clip and records
 * it in audioPlayers, which IsSoundPlaying and KillSound read and trim.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour {

	public static AudioController _instance;
	public List<m_SoundClip> clipList;
	public List<GameObject> audioPlayers;
	ObjectPooler pooler;
	void OnEnable()
	{
		if (_instance == null)
		{
			_instance = this;
		} else if (_instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
		pooler = GetComponent<ObjectPooler>();
	}

	public void PlaySound(string soundName)
	{
		m_SoundClip s = FindSound(soundName);
		if (s.solo && IsSoundPlaying(soundName))
		{
			return; 
		}

		// GetObject returns null when every pooled player is active; the sound is then dropped.
		GameObject soundPlayer = pooler.GetObject();
		if (soundPlayer == null)
		{
			return;
		}
		// IsSoundPlaying matches on object names, so this rename is what lets a solo clip find its
		// own running copy.
		soundPlayer.name = soundName;
		soundPlayer.SetActive(true);
		m_SoundPlayer playerScript = soundPlayer.GetComponent<m_SoundPlayer>();
		playerScript.soundClip = s;
		playerScript.PlaySound();
		audioPlayers.Add(soundPlayer);
	}

	m_SoundClip FindSound(string s)
	{
		foreach(m_SoundClip soundClip in clipList)
		{
			if (soundClip.clipName == s)
			{
				return soundClip;
			}
		}
		return null;
	}

	public bool IsSoundPlaying(string s)
	{
		// Players that have since gone inactive are pruned here, before the name check.
		audioPlayers.RemoveAll(player => !player.activeSelf);
		foreach(GameObject player in audioPlayers)
		{
			if (player.name == s)
			{
				return true;
			}
		}
		return false;
	}

	public void KillSound(GameObject targetSound)
	{
		audioPlayers.Remove(targetSound);
		targetSound.GetComponent<m_SoundPlayer>().StopSound();
	}
}

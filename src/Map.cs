/*
 * Marks a map object and holds the song clip tied to it.
 */
using UnityEngine;

public class Map : MonoBehaviour {
	public AudioClip song;

}

using UnityEngine;
using TFHelpers;
using Rewired;

// This class manages the indicators, and toggles their on and off state. Pretty simple.

public class PlayerIndicators : MonoBehaviour {

	int previousPlayerCount;
	public GameObject[] playerIndicators; //Array of indicators

	// Use this for initialization
	void Start() {
		//Subscribe to playerJoined event, and run updateIndicators once. ( So that we can get our starting three players.)
		AssignController.Instance.playerJoined += UpdateIndicators;
		// Called once directly so players who joined earlier get indicators before any join event.
		UpdateIndicators();
	}

	void OnDestroy()
	{
		//Usubscribe from the playerJoined event
		AssignController.Instance.playerJoined -= UpdateIndicators;
	}

	//This function toggles the activity of the indicators
	void UpdateIndicators()
	{
		//Play an audio clip and increase the pitch slightly every time a new player is added
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.Play();
		// Pitch rises 0.3 per call and is never reset here: 1.0, then 1.3, then 1.6.
		audioSource.pitch += 0.3f;

		//Loop through all players and activate a corresponding indicator, and set it on
		for (int i = 0; i < AssignController.Instance.GetPlayerCount(); i++)
		{
			playerIndicators[i].SetActive(true);
			Indicator indicatorScript = playerIndicators[i].GetComponent<Indicator>();
			indicatorScript.on.SetActive(true);
			indicatorScript.off.SetActive(false);
			indicatorScript.isOn = true;
		}
	}

	void Update () {
	}
}

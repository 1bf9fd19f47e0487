using UnityEngine;
using TFHelpers;
using Rewired;

public class Indicator : MonoBehaviour {

	public GameObject off; //The 'off' state of the indicator (empty circle)
	public GameObject on; //The 'on' state of the indicator (colored circle)
	public float posPunchMod = 0.3f; //How much the indicator moves when a player use's their specialty
	public float scalePunchAmount = 2; //How much scaling happens when the player presses the button
	public bool isOn; //Whether or not the indicator is active
	public int playerID; //The ID of the player this indicator represents
	Vector3 startPos; //Our original position
	int rewiredID; //If the player is using a keyboard, rather than a controller, this will be 100
	Rewired.Player rePlayer; //Reference to our Rewired.Player

	/// <summary>
	/// Input is read through the Rewired player mapped from playerID, not playerID itself.
	/// </summary>
	void Start () {
		//Gets the ID for rewired using our playerID
		rewiredID = AssignController.Instance.GetRewiredPlayer(playerID);
		//Gets our Rewired.Player
		rePlayer = ReInput.players.GetPlayer(rewiredID);
		//Set our start pos
		startPos = transform.position;
	}
	

	/// <summary>
	/// Input is read every frame, but the indicator only moves while isOn; when off it stays where
	/// it last was.
	/// </summary>
	void Update () {
		//Get our positional values
		float horDir = rePlayer.GetAxis("PunchX");
		float verDir = rePlayer.GetAxis("PunchY");

		//How much we should move the indicator this frame, for UI purposes: use the right stick, dpad, or the arrow keys
		float diffFrameX = rePlayer.GetAxis("UIHorizontal");
		float diffFrameY = rePlayer.GetAxis("UIVertical");

		//if we're active, set our position to our original pos plus our direction values
		if (isOn)
		{
			//Our dir values are normally 1 or 0, so to adjust how much the indicator should move, we can change posPunchMod
			transform.position = startPos + ( new Vector3(horDir, verDir) + new Vector3(diffFrameX, diffFrameY) ) * posPunchMod;

			//On "Punch", we want to scale the indicator
			if (rePlayer.GetButtonDown("Punch"))
			{
				// Each press starts another 0.4 s PunchScale.
				iTween.PunchScale(gameObject, new Vector3(scalePunchAmount, scalePunchAmount), 0.4f);
			}
		}

	}
}

using UnityEngine;
using UnityEngine.UI;

//This script is an animated text that displays the amount of health a player has left.

public class HealthUI : MonoBehaviour {

	public m_Player player; //The player whose health we're displaying
	public Vector3 normalScale = new Vector3(2, 2); //The scale at which the text is normally displayed
	public Vector3 urgentScale = new Vector3(2.8f, 2.8f); //The scale at which the text is displayed while below the danger threshold
	public Color normalColor; //The color at which the text is normally displayed
	public Color urgentColor; //The color at which the text is displayed while below the danger threshold
	public float shakeForce  = 0.06f; //How hard the text should shake while the player is below the danger threshold

	Text text; //Reference to the text element itself
	int currentValue; //Our current health
	int lastHealth; //For comparing if the player's health has changed since the last frame-- saves us from calling SetText() every frame
	bool shaking; //are we currently shaking due to low health?
	Vector3 originalPos; //Our original position for shaking

	/// <summary>
	/// Color and scale are only set when health changes, so they keep their inspector values until
	/// then.
	/// </summary>
	void Start() {
		text = GetComponent<Text>();
		// World position captured once; it is rewritten every frame, so the text stays at this
		// spot.
		originalPos = transform.position;
		shaking = false;
		SetText();
		// Read after SetText so the first Update does not punch the text again.
		lastHealth = player.GetCurrentHealth();
	}

	/// <summary>
	/// Health is read every frame, but text, color and scale update only on a change.
	/// </summary>
	void Update() {
		//If the player's health has changed since last frame, update the text
		if (player.GetCurrentHealth() != lastHealth)
		{
			//Update the text itself
			SetText();
			//If we're above the danger threashold, make it normal color and scale
			if (currentValue < 100)
			{
				text.color = normalColor;
				transform.localScale = normalScale;
				shaking = false;
			} else //Otherwise, make it bigger and red and shaky
			{
				text.color = urgentColor;
				transform.localScale = urgentScale;
				shaking = true;
			}
		}

		//If we're below the danger threshold, make the text vibrate
		if (shaking)
		{
			// A fresh offset each frame, up to shakeForce on x and y, e.g. ±0.06.
			transform.position = originalPos + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * shakeForce;
		}
		else {
			//Make sure it returns to its original position if we're above the danger threshold
			transform.position = originalPos;
		}

		//Store health for next frame
		lastHealth = player.GetCurrentHealth();
	}

	void SetText() {
		//Get the current value
		currentValue = player.GetCurrentHealth() / 4;
		text.text = currentValue + "%";
		//Scale it using iTween
		iTween.PunchScale(gameObject, new Vector3(2, 2), 0.4f);
	}
}

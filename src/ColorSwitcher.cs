/*
 * Lets a player step their chosen color's hue with Rewired buttons and writes each change back to
 * the shared Setup.playerColors entry. ActivateColorSwitching must run before Update, since it
 * sets the input player and image that Update and ChangeColor use.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using TFHelpers;

public class ColorSwitcher : MonoBehaviour
{
	public Color playerColor;
	public int PlayerID;
	public float changeIncrement = 0.1f;

	Image image;
	Rewired.Player rePlayer;

	float h;
	float s;
	float v;

	public void ActivateColorSwitching()
	{
		playerColor = Setup.playerColors[AssignController.Instance.GetGamePlayer(PlayerID)];

		Color.RGBToHSV(playerColor, out h, out s, out v);

		image = GetComponent<Image>();
		rePlayer = ReInput.players.GetPlayer(PlayerID);
	}

	void Update()
	{
		if (rePlayer.GetButtonDown("ColorBack"))
		{
			ChangeColor(h - changeIncrement);
		}
		if (rePlayer.GetButtonDown("ColorForward"))
		{
			ChangeColor(h + changeIncrement);
		}
	}

	void ChangeColor(float newH)
	{
		// Wraps hue back into 0..1, e.g. 0.95 + 0.1 = 1.05 becomes 0.05.
		if (newH > 1)
		{
			newH--;
		}
		if (newH < 0)
		{
			newH++;
		}
		h = newH;
		playerColor = Color.HSVToRGB(h, s, v);
		image.color = playerColor;
		Setup.playerColors[AssignController.Instance.GetGamePlayer(PlayerID)] = playerColor;
	}
}

using TFHelpers;
using UnityEngine;
using UnityEngine.UI;

//This class takes the colors that the players pick at the start of the game, and gives very player object a material
//with their color, in addition to coloring the UI and particles.

public class PlayerColor : MonoBehaviour {

	public Color playerColor;
	public UnityEngine.UI.Image[] images; //Images that we color with playerColor
	public UnityEngine.UI.Image[] darkImages; //Images that we color with playerColor, but more dark
	[HideInInspector]
	public Color _primary; //Color
	[HideInInspector]
	public Color _secondary; //Color
	[HideInInspector]
	public Color _tertiary; //Color
	public Material primaryMat; //Mat
	public Material secondaryMat; //Colored mat for structure--walls and such
	public Material tertiaryMat; //Mat
	public Material particlesMat;

	// Use this for initialization
	void Start()
	{
		//Get our player script
		m_Player player = GetComponent<m_Player>();

		//Get our color from setup class
		playerColor = Setup.playerColors[AssignController.Instance.GetGamePlayer(player.playerId)];

		// playerColor must be set before SetColors, which derives every other color from it.
		SetColors();
	}

	//Set the colors
	public void SetColors()
	{
		float h;
		float s;
		float v;

		//We want different colors from our selected color on different mats, so let's get the HSV value of the secondary
		//color
		Color.RGBToHSV(playerColor, out h, out s, out v);

		//Set our colors according to the hsv values
		_primary = Color.HSVToRGB(h, 0.7f, 0.55f);
		_secondary = playerColor;
		// Keeps hue and brightness but lowers saturation to 0.55.
		_tertiary = Color.HSVToRGB(h, 0.55f, v);

		//Set our mats
		primaryMat.color = _primary;

		secondaryMat.color = _secondary;

		tertiaryMat.color = _tertiary;

		//Set our particle mat
		particlesMat.color = _primary;

		//Set our images
		foreach(UnityEngine.UI.Image i in images)
		{
			i.color = _secondary;
		}
		foreach (UnityEngine.UI.Image i in darkImages)
		{
			i.color = _primary;
		}
	}
}

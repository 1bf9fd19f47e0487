/*
 * Drives three cooldown bars by sliding them vertically. A caller passes a cooldown name and a
 * recovered fraction, and the matching bar's local y becomes that fraction times endPos. A
 * fraction of 0 leaves the bar at 0, and 1 moves it to -92.
 */
using UnityEngine;
using UnityEngine.UI;

public class CooldownUI : MonoBehaviour
{
	private bool moveCooling;
	private bool turnCooling;
	private bool fireCooling;

	private float moveCoolTime;
	private float turnCoolTime;
	private float fireCoolTime;

	private float endPos = -92;

	public RectTransform moveCoolUI;
	public RectTransform turnCoolUI;
	public RectTransform fireCoolUI;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateCooldown(string cooldownType, float coolTime)
    {
    	// Any name other than "move", "turn" or "fire" leaves every bar where it is.
    	if(cooldownType == "move")
    	{
    		moveCoolUI.localPosition = new Vector3(0f, coolTime * endPos, 0f);
    	}
    	if(cooldownType == "turn")
    	{
    		turnCoolUI.localPosition = new Vector3(0f, coolTime * endPos, 0f);
    	}
    	if(cooldownType == "fire")
    	{
    		fireCoolUI.localPosition = new Vector3(0f, coolTime * endPos, 0f);
    	}
    }
}

/*
 * Counts a round down from TIMELIMIT seconds while running, shows the whole seconds left in a
 * Text, and invokes outOfTime when time reaches zero; InitializeTimer must run before any
 * UpdateText because it fetches the Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundTimer : MonoBehaviour
{
    public delegate void OutOfTime();

    public OutOfTime outOfTime;

    public const int TIMELIMIT = 60;
    private float currentTime = TIMELIMIT;
    public Color normalColor;
    public Color urgentColor;

    private int lastTime;

    private Text _text;


    
    bool runTimer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitializeTimer()
    {
        _text = GetComponent<Text>();
        currentTime = TIMELIMIT;
        UpdateText();
    }

    // Update is called once per frame
    void Update()
    {

        if (runTimer)
        {
            currentTime -= Time.deltaTime;

            if (currentTime <= 0f )
            {
                // This fires on each running frame with time at or below zero, since runTimer
                // stays true until StopTimer is called.
                outOfTime();
            }

            UpdateText();
        }

        // lastTime is set after UpdateText, so UpdateText compares against the previous frame's
        // whole second: going from 10.02 to 9.99 it sees 9 against 10 and punches once.
        lastTime = (int)currentTime;

    }

    public void SetTimer()
    {
        currentTime = TIMELIMIT;
        UpdateText();
    }

    public void StartTimer()
    {
        runTimer = true;
    }

    public void StopTimer()
    {
        runTimer = false;
    }

    public void UpdateText()
    {
        _text.text = "" + (int)currentTime;

        // The test is on the truncated value, so 10.9 shows "10" already in urgentColor.
        if ((int)currentTime > 10)
        {
            _text.color = normalColor;
        }
        else
        {
            _text.color = urgentColor;

            if ((int)currentTime != lastTime)
            {
                iTween.PunchScale(gameObject, new Vector3(1.2f, 1.2f), 0.2f);
            }
        }
    }


    
}

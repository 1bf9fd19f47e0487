/*
 * Plays interface sounds for the current EventSystem selection. The move clip plays when the
 * selection differs from last frame's, and the submit clip plays on player 0's submit or cancel.
 * Neither plays while nothing is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;

public class UISounds : MonoBehaviour
{
    public AudioClip UIMove;
    public AudioClip UISubmit;
    AudioSource audioSource;
    GameObject lastActiveButton;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null) audioSource = gameObject.AddComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            if(EventSystem.current.currentSelectedGameObject != lastActiveButton)
            {
                audioSource.PlayOneShot(UIMove);
            }
            if (ReInput.players.GetPlayer(0).GetButtonDown("UISubmit") || ReInput.players.GetPlayer(0).GetButtonDown("UICancel"))
            {
                audioSource.PlayOneShot(UISubmit);
            }
            // Updated only while a selection exists, so losing and regaining the same object plays
            // no move sound.
            lastActiveButton = EventSystem.current.currentSelectedGameObject;
        }
    }
}

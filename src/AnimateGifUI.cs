using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same as AnimateGif but drives a UI Image instead of a SpriteRenderer.
/// </summary>
public class AnimateGifUI : MonoBehaviour
{
    public Sprite[] frames;
    public float fps = 24;
    private int index = 0;

    Image rs;

    // Start is called before the first frame update
    void Start()
    {
        rs = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Frame is taken from global time; an empty frames array throws on the modulo.
        index = (int)(Time.time * fps) % frames.Length;
        rs.sprite = frames[index];
    }
}

using UnityEngine;

/// <summary>
/// Frame is picked from global time rather than a counter, so objects with the same fps stay in
/// step.
/// </summary>
public class AnimateGif : MonoBehaviour
{
    public Sprite[] frames;
    public float fps = 24;
    private int index = 0;

    SpriteRenderer rs;

    // Start is called before the first frame update
    void Start()
    {
        rs = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // At 24 fps and Time.time 2.5 this gives 60 % frames.Length; an empty frames array throws
        // here.
        index = (int)(Time.time * fps) % frames.Length;
        rs.sprite = frames[index];
    }
}

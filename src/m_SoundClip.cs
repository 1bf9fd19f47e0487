/*
 * Holds per-sound settings as an asset: the clip, looping, volume modifier, and an optional random
 * pitch range. m_SoundPlayer reads these settings at play time.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "TelveNor/SoundClip")]
public class m_SoundClip : ScriptableObject {

    public string clipName;

    public AudioClip clip;
    public bool loops;
    public bool randomizePitch;

    [Tooltip("Whether only one clone is allowed to exist of this track at any one time")]
    public bool solo;

    [Tooltip("Modifier that will be multiplied by global volume setting. 1 = default volume, 0.5 = half of actual volume")]
    [Range(0,1)]
    public float volumeModifier = 1f;
    
    /// <summary>
    /// PlaySound picks a pitch from this range only when randomizePitch is true.
    /// </summary>
    public float pitchMin = 1f;
    public float pitchMax = 1f;
}

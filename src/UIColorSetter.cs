using UnityEngine;
using Rewired;

/// <summary>
/// Has no behaviour; attaching it changes nothing.
/// </summary>
public class UIColorSetter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

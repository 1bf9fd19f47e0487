/*
 * Shows tilesetObj while this component is enabled and hides it when disabled.
 */
using UnityEngine;

public class ShowRules : MonoBehaviour
{
    public GameObject tilesetObj;

    void OnEnable()
    {
        tilesetObj.SetActive(true);
    }

    void OnDisable()
    {
        tilesetObj.SetActive(false);
    }
}

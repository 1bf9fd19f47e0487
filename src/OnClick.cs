/*
 * Makes a level button store its mapId in Setup.mapid and load 2PGame, but only when
 * LevelSelectMenu reports the player limit reached. Otherwise it shows a warning. SwitchMapImage
 * passes imageId on to LevelSelectMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OnClick : MonoBehaviour
{
    Button btn;
    public int mapId;
    public int imageId;

    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(SelectLevel);
    }

    public void SwitchMapImage()
    {
        LevelSelectMenu.Instance.SwitchMapImage(imageId);
    }

    void SelectLevel()
    {
        if(LevelSelectMenu.Instance.PlayerLimitReached())
        {
            Setup.mapid = mapId;
            SceneManager.LoadScene("2PGame");
        }
        else
        {
            LevelSelectMenu.Instance.TriggerWarning();
        }
    }
}

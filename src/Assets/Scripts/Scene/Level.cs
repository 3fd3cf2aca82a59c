/*
 * Level marker on the selection map that shows its flag when PlayerPrefs holds 1 under levelName,
 * which Manager writes under the won scene's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public string levelName;
    public GameObject flag;

    void Start()
    {
        if (PlayerPrefs.GetInt(levelName, 0) == 1)
        {
            flag.SetActive(true);
        }
    }

    public void EnterLevel()
    {
        SceneTransfer.GetSceneTransfer().Transfer(levelName);
    }
}

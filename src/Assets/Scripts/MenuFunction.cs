/*
 * Menu button handlers: the scene fades in on start, and starting a scene goes through the shared
 * SceneTransfer fade-out and load.
 */
using UnityEngine;

public class MenuFunction : MonoBehaviour
{
    private void Start()
    {
        SceneTransfer.GetSceneTransfer().EnterScene(() => { });
    }

    public void StartGame()
    {
        SceneTransfer.GetSceneTransfer().Transfer("Scene 1");
    }

    public void StartScene(string sceneName)
    {
        SceneTransfer.GetSceneTransfer().Transfer(sceneName);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}

/*
 * Global fade-and-load controller that fades through a child FadeEffect. Each Awake stores itself
 * as the static instance, so the most recently awakened one wins. Transfer and Restart first fade
 * the screen to opaque and only then start the async load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransfer : MonoBehaviour
{
    private static SceneTransfer _instance;

    private FadeEffect _fadeEffect;

    private AsyncOperation _asyncOperation;

    private void Awake()
    {
        _instance = this;
        _fadeEffect = GetComponentInChildren<FadeEffect>();
    }

    public static SceneTransfer GetSceneTransfer()
    {
        return _instance;
    }

    private void Start()
    {
    }

    void Update()
    {
    }

    public void EnterScene(System.Action action)
    {
        _fadeEffect.FadeIn(action);
    }

    public void Restart()
    {
        _fadeEffect.FadeOut(() =>
        {
            StartCoroutine(LoadScene(SceneManager.GetActiveScene().name));
        });
    }

    public void Transfer(string sceneName)
    {
        _fadeEffect.FadeOut(() =>
        {
            StartCoroutine(LoadScene(sceneName));
        });
    }

    private IEnumerator LoadScene(string sceneName)
    {
        _asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        // Withholding activation keeps the old scene shown while loading; Unity's progress stalls
        // at 0.9 until activation is allowed, which the loop waits for.
        _asyncOperation.allowSceneActivation = false;
        while (_asyncOperation.progress < 0.9f)
        {
            yield return null;
        }
        _asyncOperation.allowSceneActivation = true;
    }
}

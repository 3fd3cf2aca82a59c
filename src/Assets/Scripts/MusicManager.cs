/*
 * Keeps the first music object alive across scene loads and destroys any later copy, so only one
 * survives.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private static MusicManager musicManager;
    private void Start()
    {
        if (musicManager != null)
        {
            Destroy(gameObject);
        }
        else
        {
            musicManager = this;
            DontDestroyOnLoad(this);
        }

    }

    private void Update()
    {

    }
}

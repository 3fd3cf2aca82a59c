/*
 * Sets an Image to white and animates its alpha on a coroutine over fadeTime seconds, then runs a
 * callback. FadeIn clears the image from opaque to transparent, and FadeOut covers from
 * transparent to opaque.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour
{
    private Image _image;

    [Range(0, 5)]
    public float fadeTime;

    private void Awake()
    {
        _image = GetComponent<Image>();
    }

    public void FadeIn(Action action)
    {
        _image.enabled = true;
        StartCoroutine(Fade(1, 0, action));
    }

    public void FadeOut(Action action)
    {
        _image.enabled = true;
        StartCoroutine(Fade(0, 1, action));
    }

    private IEnumerator Fade(float a, float b, Action action)
    {
        float startTime = Time.time;
        float alphaDirection = b - a;
        float progress;
        // Progress is elapsed time divided by fadeTime: with fadeTime 2 and 1s elapsed it is 0.5,
        // so FadeOut's alpha is 0.5. With fadeTime 0 the division gives NaN or infinity, the loop
        // is skipped and alpha lands on b at once.
        while ((progress = (Time.time - startTime) / fadeTime) < 1)
        {
            _image.color = new Color(1, 1, 1, a + progress * alphaDirection);
            yield return null;
        }
        _image.color = new Color(1, 1, 1, b);
        action();
    }
}

/*
 * Feeds PlayerMovement state into the Animator on the first child and turns that child toward the
 * movement angle. The first time Manager reports a win, it plays the happy effect, grows it from 0
 * to 1 and faces -180. Inactive movers only get IsActive and IsPushing, and the rest is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    [Range(0.01f, 30)]
    public float rotateLerp = 10;

    public float happyEffectScaleSpeed = 5;

    PlayerMovement _playerMovement;
    Manager _manager;
    Animator _animator;
    public ParticleSystem happyEffect;

    Transform _shapeTransform;

    private bool win;

    void Start()
    {
        _playerMovement = GetComponent<PlayerMovement>();
        _shapeTransform = transform.GetChild(0);
        _animator = _shapeTransform.GetComponent<Animator>();
        _manager = Manager.GetManager();
    }

    void Update()
    {
        _animator.SetBool("IsActive", _playerMovement.isActive);
        _animator.SetBool("IsPushing", _playerMovement.isPushing);
        if (!_playerMovement.isActive)
        {
            return;
        }
        _animator.SetFloat("Velocity", _playerMovement.Velocity);
        // Slerps by rotateLerp * deltaTime each frame, which at 10 and 60 fps closes about a sixth
        // of the remaining turn.
        _shapeTransform.rotation = Quaternion.Slerp(_shapeTransform.rotation, Quaternion.Euler(0, win ? -180 : _playerMovement.Angle, 0), rotateLerp * Time.deltaTime);
        if (_manager.win && !win)
        {
            happyEffect.Play();
            StartCoroutine(SizeChange(0, 1, happyEffectScaleSpeed));
            win = true;
        }
    }

    IEnumerator SizeChange(float from, float to, float speed)
    {
        float startTime = Time.time;
        float fadeDirection = to - from;
        // Going from 0 to 1 at speed 5 lasts 0.2 s.
        float fadeTime = Mathf.Abs(fadeDirection) / speed;
        float factor;
        while ((factor = (Time.time - startTime) / fadeTime) < 1)
        {
            happyEffect.transform.localScale = Vector3.one * (from + factor * fadeDirection);
            yield return null;
        }
        happyEffect.transform.localScale = Vector3.one * to;
    }
}

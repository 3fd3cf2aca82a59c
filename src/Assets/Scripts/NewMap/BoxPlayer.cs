/*
 * A box that changes mood when it enters a BoxGrid trigger; Happy mirrors its
 * PlayerMovement.isActive, which Manager checks for a win. Mood changes fade the sad particle
 * scale and play the happy effect and sound. It registers with Manager for undo and stores one
 * isActive value per record in a Dequeue sized by undoTimes. Undo restores the flag and snaps the
 * effects without fading. It needs a PlayerMovement on the same object and needs Manager.Awake to
 * have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxPlayer : MonoBehaviour, Undoable
{
    public float sadEffectScaleSpeed = 5;

    private PlayerMovement _playerMovement;

    public ParticleSystem happyEffect;
    public ParticleSystem sadEffect;
    public AudioSource happySound;

    private Dequeue<bool> _states;

    public bool Happy
    {
        get
        {
            return _playerMovement.isActive;
        }
    }

    void Start()
    {
        _playerMovement = GetComponent<PlayerMovement>();
        Manager manager = Manager.GetManager();
        _states = new Dequeue<bool>(manager.undoTimes);
        manager.RegistUndo(this);
        if (_playerMovement.isActive)
        {
            sadEffect.Stop();
            StopCoroutine("SizeChange");
            StartCoroutine(SizeChange(sadEffect.transform.localScale.x, 0, sadEffectScaleSpeed));
            happyEffect.Play();
        }
        else
        {
            StartCoroutine(SizeChange(sadEffect.transform.localScale.x, 1, sadEffectScaleSpeed));
            sadEffect.Play();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out BoxGrid grid))
        {
            // Only a real state change replays effects, so crossing a tile of the current mood
            // does nothing.
            if (grid.SetBox(_playerMovement))
            {
                if (_playerMovement.isActive)
                {
                    sadEffect.Stop();
                    StopCoroutine("SizeChange");
                    StartCoroutine(SizeChange(sadEffect.transform.localScale.x, 0, sadEffectScaleSpeed));
                    happyEffect.Play();
                    StopCoroutine(DelayPlay());
                    StartCoroutine(DelayPlay());
                }
                else
                {
                    StartCoroutine(SizeChange(sadEffect.transform.localScale.x, 1, sadEffectScaleSpeed));
                    sadEffect.Play();
                }
            }
        }
    }

    IEnumerator DelayPlay()
    {
        // Delays the sound by up to 0.1 seconds.
        yield return new WaitForSeconds(Random.Range(0, 0.1f));
        happySound.Play();
    }

    public void Record()
    {
        _states.AddFirst(_playerMovement.isActive);
    }

    public void Undo()
    {
        bool state = _states.Pop();
        _playerMovement.isActive = state;
        // Ends any running fade so it cannot overwrite the snapped scale below.
        StopAllCoroutines();
        if (state)
        {
            sadEffect.Stop();
            sadEffect.transform.localScale = Vector3.zero;
        }
        else
        {
            sadEffect.Play();
            sadEffect.transform.localScale = Vector3.one;
        }
    }

    IEnumerator SizeChange(float from, float to, float speed)
    {
        float startTime = Time.time;
        float fadeDirection = to - from;
        // The fade is linear and lasts |to - from| / speed, so 1 to 0 at speed 5 takes 0.2 s; if
        // from equals to, the first factor is NaN, the loop is skipped and the target is set at
        // once.
        float fadeTime = Mathf.Abs(fadeDirection) / speed;
        float factor;
        while ((factor = (Time.time - startTime) / fadeTime) < 1)
        {
            sadEffect.transform.localScale = Vector3.one * (from + factor * fadeDirection);
            yield return null;
        }
        sadEffect.transform.localScale = Vector3.one * to;
    }
}

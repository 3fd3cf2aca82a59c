/*
 * Per-level controller, reached through the static field set in Awake. Start closes input, zooms
 * the orthographic camera to cameraMin and reopens input when the zoom ends. Update ends the level
 * once every BoxPlayer is happy: it stores completion in PlayerPrefs, zooms to cameraMax and loads
 * nextSceneName. It also owns undo: AddRecord snapshots every registered Undoable at most once per
 * frame, and Undo rolls them all back one step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Manager : MonoBehaviour
{
    public string nextSceneName = "MainMenu";

    [Header("CameraEffect")]
    public float cameraMin = 6.51f;
    public float cameraMax = 7;
    public float cameraFadeSpeed = 0.5f;

    public int undoTimes = 10;
    private List<Undoable> _undoables = new List<Undoable>();

    private static Manager _manager;

    public bool win;

    private BoxPlayer[] _boxPlayers;

    private int _recordNum;

    /// <summary>
    /// Reset in LateUpdate; a push starts several moves in one frame, each calling AddRecord, and
    /// this flag keeps them to one snapshot.
    /// </summary>
    private bool _added = false;

    private void Awake()
    {
        _manager = this;
    }

    public static Manager GetManager()
    {
        return _manager;
    }

    void Start()
    {
        PlayerInput.input.CloseInput();
        SceneTransfer.GetSceneTransfer().EnterScene(() => { });
        StartCoroutine(CameraFade(cameraMin, () =>
        {
            PlayerInput.input.OpenInput();

        }));
        _boxPlayers = FindObjectsOfType<BoxPlayer>();
    }

    private void ButtonEvents()
    {
        if (Input.GetButtonDown("Undo"))
        {
            Undo();
        }
        if (Input.GetButtonDown("Restart"))
        {
            Restart();
        }
        if (Input.GetButtonDown("Quit"))
        {
            Exit();
        }
    }

    public void RegistUndo(Undoable item)
    {
        _undoables.Add(item);
    }

    public void Undo()
    {
        // No snapshot is left, so the undoables are not popped.
        if (_recordNum <= 0)
        {
            return;
        }
        foreach (var item in _undoables)
        {
            item.Undo();
        }
        _recordNum--;
    }

    public void Restart()
    {
        StartCoroutine(CameraFade(cameraMax, () =>
        {
            SceneTransfer.GetSceneTransfer().Restart();
        }));
        // Disables UI input for the rest of the fade.
        EventSystem.current.gameObject.SetActive(false);
    }

    public void Exit()
    {
        StartCoroutine(CameraFade(cameraMax, () =>
        {
            SceneTransfer.GetSceneTransfer().Transfer("LevelSelect");
        }));
        EventSystem.current.gameObject.SetActive(false);
    }

    public void AddRecord()
    {
        if (!_added)
        {
            _recordNum++;
            // Caps the count at the Dequeue capacity: after 12 moves with undoTimes 10, only 10
            // undos are allowed.
            _recordNum = Mathf.Min(_recordNum, undoTimes);
            foreach (var item in _undoables)
            {
                item.Record();
            }
            _added = true;
        }
    }

    private void LateUpdate()
    {
        _added = false;
    }

    void Update()
    {
        if (win)
        {
            return;
        }
        bool finishFlag = true;
        // With no BoxPlayers the flag stays true and the level is won at once.
        foreach (var boxPlayer in _boxPlayers)
        {
            finishFlag &= boxPlayer.Happy;
        }
        if (finishFlag)
        {
            PlayerInput.input.CloseInput();
            // The key is the scene name, which Level reads to show its flag.
            PlayerPrefs.SetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, 1);
            StartCoroutine(CameraFade(cameraMax, () =>
            {
                SceneTransfer.GetSceneTransfer().Transfer(nextSceneName);
            }));
            win = true;
        }
        ButtonEvents();
    }

    IEnumerator CameraFade(float b, System.Action action)
    {
        Camera camera = Camera.main;
        float startTime = Time.time;
        float a = camera.orthographicSize;
        float fadeDirection = b - a;
        // Duration is |b - a| / cameraFadeSpeed, so 6.51 to 7 at 0.5 takes 0.98 s, eased out by a
        // sine; if the size already equals b, the factor is NaN and the action runs at once.
        float cameraFadeTime = Mathf.Abs(fadeDirection) / cameraFadeSpeed;
        float f;
        while ((f = (Time.time - startTime) / cameraFadeTime) < 1)
        {
            f = Mathf.Sin(f * Mathf.PI / 2);
            camera.orthographicSize = a + f * fadeDirection;
            yield return null;
        }
        camera.orthographicSize = b;
        action();
    }
}

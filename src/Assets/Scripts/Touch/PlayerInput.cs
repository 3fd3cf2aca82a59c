/*
 * A global input source that is found lazily by FindObjectOfType. Each frame it clears the four
 * direction flags and, when open, ORs held keyboard buttons with TouchManager buttons named up,
 * down, left and right. CloseInput and OpenInput clear the flags and switch this gathering off or
 * on.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    private Vector2 _inputDirection;

    //鼠标横坐标变化的值，可正可负可为0，表示在游戏中鼠标移动的方向和距离
    private float _mouseX;

    //再按下时为true，松开后变成false
    private bool _upPressed = false;
    private bool _downPressed = false;
    private bool _leftPressed = false;
    private bool _rightPressed = false;


    //触摸输入
    TouchManager _touchManager;

    private static PlayerInput _instance;
    public static PlayerInput input
    {
        get
        {
            if (_instance == null)
            {
                // Null when no PlayerInput is in the scene, and this may run before this object's
                // own Start.
                _instance = FindObjectOfType<PlayerInput>();

            }
            return _instance;

        }
    }

    //属性改写
    public Vector2 InputDirection { get => _inputDirection; }
    public float MouseX { get => _mouseX; }

    //再按下时为true，松开后变成false
    public bool UpPressed { get => _upPressed; }
    public bool DownPressed { get => _downPressed; }
    public bool LeftPressed { get => _leftPressed; }
    public bool RightPressed { get => _rightPressed; }
    public bool IsOn { get => isOn; }

    private bool isOn = true;


    private void Start()
    {
        _touchManager = TouchManager.GetTouchManager();
    }

    void Update()
    {
        // Clearing first means a flag is true only in frames where the button is still held.
        ClearInput();
        if (!isOn)
        {
            return;
        }
        ProcessInput();
        ProcessTouchInput();
    }

    private void ClearInput()
    {
        _inputDirection = Vector2.zero;
        _mouseX = 0.0f;
        _upPressed = false;
        _downPressed = false;
        _leftPressed = false;
        _rightPressed = false;
    }

    private void ProcessInput()
    {

        _upPressed = _upPressed || Input.GetButton("Up");
        _downPressed = _downPressed || Input.GetButton("Down");
        _leftPressed = _leftPressed || Input.GetButton("Left");
        _rightPressed = _rightPressed || Input.GetButton("Right");
    }

    private void ProcessTouchInput()
    {
        // Looked up in TouchManager by these lower-case names.
        _upPressed = _upPressed || _touchManager.GetButton("up");
        _downPressed = _downPressed || _touchManager.GetButton("down");
        _leftPressed = _leftPressed || _touchManager.GetButton("left");
        _rightPressed = _rightPressed || _touchManager.GetButton("right");
    }

    public void CloseInput()
    {
        ClearInput();
        // Clearing here drops flags already set this frame, so later readers in this frame see no
        // input.
        isOn = false;
    }

    public void OpenInput()
    {
        ClearInput();
        isOn = true;
    }
}

/*
 * Grid mover shared by the player and the boxes. An active mover reads PlayerInput and steps
 * walkStep in one of four directions over walkTime, while inactive movers move only when pushed
 * through CallMove. Move asks JudgeCanMove, which checks obstacles and recursively lets the box
 * ahead judge and start its own move, caching each answer until LateUpdate. Manager snapshots all
 * positions before the first move of a frame, and the static walking flag keeps every mover idle
 * while one is stepping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour, Undoable
{
    private PlayerInput _playerInput;

    public float walkTime = 0.3f;
    public float walkStep = 1f;
    public bool isActive;

    private Manager _manager;
    //原有的transform组件
    private Transform _transform;

    private float _velocity;
    private float _angle;
    public float Velocity { get => _velocity; }
    public float Angle { get => _angle; }

    [HideInInspector]
    public bool hasJudgedCanMove;

    //用于缓存判断结果，已经判断过的可以直接用
    [HideInInspector]
    public bool canMove;
    [HideInInspector]
    public bool isPushing;
    /// <summary>
    /// Set only after the first frame of a step, and cleared by whichever mover finishes a step or
    /// undoes.
    /// </summary>
    private static bool isGlobalWalking;
    private bool isWalking;
    //运动位置记录，方便撤回
    private Dequeue<Vector3> _lastPositions;

    [Header("Render")]
    public ParticleSystem effect;
    void Start()
    {
        _playerInput = PlayerInput.input;
        _transform = transform;
        _manager = Manager.GetManager();
        _lastPositions = new Dequeue<Vector3>(_manager.undoTimes);
        _manager.RegistUndo(this);
    }

    void Update()
    {
        if (isGlobalWalking || isWalking || !isActive)
        {
            return;
        }
        //获取输入，按下W写成一个线性代数（一行一列）的向量，后方向为坐标人方向
        if (_playerInput.UpPressed)
        {
            // Angle is the Y rotation that PlayerAnimation turns to: 0 for +z, -90 for -x, -180
            // for -z and 90 for +x.
            _angle = 0;
            StartCoroutine(Move(new Vector3(0, 0, walkStep)));
        }
        else if (_playerInput.LeftPressed)
        {
            _angle = -90;
            StartCoroutine(Move(new Vector3(-walkStep, 0, 0)));
        }
        else if (_playerInput.DownPressed)
        {
            _angle = -180;
            StartCoroutine(Move(new Vector3(0, 0, -walkStep)));
        }
        else if (_playerInput.RightPressed)
        {
            _angle = 90;
            StartCoroutine(Move(new Vector3(walkStep, 0, 0)));
        }
    }

    public void CallMove(Vector3 targetDirection)
    {
        StartCoroutine(Move(targetDirection));
    }

    IEnumerator Move(Vector3 targetDirection)
    {
        Vector3 originPosition = _transform.position;
        Vector3 targetPosition = originPosition + targetDirection;
        if (!JudgeCanMove(targetPosition, targetDirection))
        {
            yield break;
        }
        if (effect)
        {
            effect.Play();
        }
        // Runs before any position changes; a pushed box's Move starts inside JudgeCanMove and
        // records first, so this call is then skipped.
        _manager.AddRecord();
        float startTime = Time.time;
        isWalking = true;
        // The defaults give 1 / 0.3, about 3.33 units per second.
        _velocity = walkStep / walkTime;
        float factor;
        while ((factor = (Time.time - startTime) / walkTime) < 1)
        {
            _transform.position = originPosition + targetDirection * factor;
            yield return null;
            isGlobalWalking = true;
        }
        _transform.position = targetPosition;
        isWalking = false;
        isGlobalWalking = false;
        isPushing = false;
        _velocity = 0;
    }

    public bool JudgeCanMove(Vector3 targetPosition, Vector3 targetDirection)
    {
        //使用缓存的结果
        if (hasJudgedCanMove)
        {
            // A pusher judges the box ahead, and that box's own Move, started through CallMove,
            // reaches this check and reuses the answer.
            return canMove;
        }
        Collider[] collider = Physics.OverlapSphere(targetPosition, 0.2f, LayerMask.GetMask("Obstacle"));
        //表示自身不到能被推动的程度，与假设不符
        if (collider.Length != 0)
        {
            canMove = false;
            hasJudgedCanMove = true;
            return false;
        }
        collider = Physics.OverlapSphere(targetPosition, 0.2f, LayerMask.GetMask("Box"));
        // An inactive box cannot push another inactive box, so a pushed row stops here.
        if (!isActive && collider.Length != 0 && !collider[0].GetComponent<PlayerMovement>().isActive)
        {
            canMove = false;
            hasJudgedCanMove = true;
            return false;
        }
        if (collider.Length != 0)
        {

            PlayerMovement targetMovement = collider[0].GetComponent<PlayerMovement>();
            /*建立在没有墙壁会发生的假设上
             * 避免每一个箱子对他前方重叠的箱子逐个判断，则n的时间复杂度
             * 采用递归判断方式，除被挡住的箱子外，只需从抗撞击大的箱子开始判断来影响间接影响其他箱子，即常数的时间复杂度
             */
            canMove = targetMovement.JudgeCanMove(targetPosition + targetDirection, targetDirection);
            // Active targets are not moved.
            if (!targetMovement.isActive)
            {
                targetMovement.CallMove(targetDirection);
                isPushing = canMove;
            }
            hasJudgedCanMove = true;
            return canMove;
        }
        canMove = true;
        hasJudgedCanMove = true;
        return true;
    }

    public void Record()
    {
        _lastPositions.AddFirst(_transform.position);
    }

    public void Undo()
    {
        if (effect)
        {
            effect.Stop();
        }
        // Aborts a step midway; the flags below would otherwise stay set and block every mover.
        StopAllCoroutines();
        isWalking = false;
        isGlobalWalking = false;
        isPushing = false;
        _velocity = 0;

        // Throws when empty, but Manager only undoes while its capped count is positive.
        Vector3 lastPosition = _lastPositions.Pop();
        _transform.position = lastPosition;
        
    }

    private void LateUpdate()
    {
        hasJudgedCanMove = false;
    }
}

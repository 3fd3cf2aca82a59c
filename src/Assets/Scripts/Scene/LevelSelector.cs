/*
 * Clicking anything the mouse ray hits sends the ship's NavMeshAgent there; once the ship is
 * within enterDistance of its destination and the clicked object has a Level, that level is
 * entered.
 */
using UnityEngine;
using UnityEngine.AI;

public class LevelSelector : MonoBehaviour
{
    public NavMeshAgent ship;

    public float enterDistance = 2;

    private bool hasSelected;

    private Level selectingLevel;

    void Start()
    {

        SceneTransfer.GetSceneTransfer().EnterScene(() => { });
    }

    void Update()
    {
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 10000))
        {
            if (Input.GetButtonDown("Fire1"))
            {
                hasSelected = true;
                ship.SetDestination(hit.transform.position);
                selectingLevel = hit.collider.GetComponent<Level>();
            }
        }
        if (hasSelected && Vector3.Distance(ship.transform.position,ship.destination) <= enterDistance && selectingLevel)
        {
            selectingLevel.EnterLevel();
            // Disabling stops Update, so EnterLevel runs only once.
            this.enabled = false;
        }
    }
}

/*
 * Floor marker that sets a PlayerMovement's isActive: light tiles turn it on and dark tiles turn
 * it off.
 */
using UnityEngine;

public class BoxGrid : MonoBehaviour
{
    public enum GridType
    {
        light = 0,
        dark = 1,
    };
    public GridType type;

    public bool SetBox(PlayerMovement playerMovement)
    {
        bool result = playerMovement.isActive;
        switch (type)
        {
            case GridType.light:
                playerMovement.isActive = true;
                // True only when the flag actually flipped; for example, an already active box on
                // a light tile returns false.
                return result != playerMovement.isActive;
            case GridType.dark:
                playerMovement.isActive = false;
                return result != playerMovement.isActive;
            default:
                return false;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = type == GridType.light ? Color.white : Color.blue;
        Gizmos.DrawCube(transform.position, Vector3.one * 0.3f);

    }
}

/*
 * Spawns seagull prefabs endlessly, one after each random delay, at a random listed position and
 * facing horizontally toward the world origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeagullGenerator : MonoBehaviour
{
    public Vector3[] positions;
    public Vector2 generateGap;

    public GameObject seaGull;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Generate());
    }

    void Update()
    {
    }

    IEnumerator Generate()
    {
        yield return new WaitForSeconds(Random.Range(generateGap.x, generateGap.y));
        int fromIndex = Random.Range(0, positions.Length);
        // Pointing from the spawn point to the origin with height removed keeps the birds level.
        Vector3 toward = -positions[fromIndex];
        toward.y = 0;
        Instantiate(seaGull, positions[fromIndex], Quaternion.LookRotation(toward));
        // Each wait schedules its successor, and this coroutine then ends.
        StartCoroutine(Generate());
    }

    private void OnDrawGizmos()
    {
        foreach (var position in positions)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(position, 0.3f);
        }
    }
}

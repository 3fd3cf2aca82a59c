using UnityEngine;

public class Seagull : MonoBehaviour
{
    public float speed = 10;
    public float disppearDistance = 100;

    private Transform _transform;

    // Start is called before the first frame update
    void Start()
    {
        _transform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 transformPos = _transform.position;
        // Moves forward at speed units per second, independent of frame rate.
        transformPos += transform.forward * speed * Time.deltaTime;
        _transform.position = transformPos;
        // Distance is measured from the world origin, not from the spawn point.
        if (_transform.position.magnitude > disppearDistance)
        {
            Destroy(gameObject);
        }
    }
}

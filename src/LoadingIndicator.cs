/*
 * Spins the object about its own forward axis by speed degrees per second, every frame.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
    public float speed;
    private Transform tform;

    private void Start()
    {
        tform = transform;
    }

    private void Update()
    {
        tform.Rotate(Vector3.forward, Time.deltaTime * speed, Space.Self);
    }
}

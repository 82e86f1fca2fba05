/*
 * Bobs the object around its starting local position along amplitude, following a sine of time
 * scaled by timeScale.
 */
using UnityEngine;

public class hoverUpDown : MonoBehaviour
{
    public float timeScale;
    public Vector3 amplitude;
    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = startPosition + Mathf.Sin(Time.time*timeScale)*amplitude;
    }
}

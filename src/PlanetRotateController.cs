/*
 * Spins the object about defaultAxis relative to its rotation at Start, advancing mRotateSpeed
 * degrees per second; speed 1 for 90 s gives a 90° turn.
 */
using UnityEngine;

public class PlanetRotateController : MonoBehaviour
{
    private Quaternion qInitRotation;
    private float mRotation = 0.0f;
    [SerializeField]
    private float mRotateSpeed = 1.0f;

    [SerializeField]
    private Vector3 defaultAxis = new Vector3(1, 0, 0);

    // Use this for initialization
    void Start()
    {
        qInitRotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        mRotation += Time.deltaTime * mRotateSpeed;
        transform.rotation = qInitRotation * Quaternion.AngleAxis(mRotation, defaultAxis);
    }
}

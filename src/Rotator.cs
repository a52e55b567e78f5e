using UnityEngine;

/// <summary>
/// Turns the object by fixed degrees per frame, so speed depends on frame rate.
/// </summary>
public class Rotator : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		
	}

    public float xSpeed = 1;
    public float ySpeed = 1;
    public float zSpeed = 1;

	// Update is called once per frame
	void Update ()
    {
        transform.Rotate(xSpeed, ySpeed, zSpeed);
	}
}

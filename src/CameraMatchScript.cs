using UnityEngine;

/// <summary>
/// Copies the main camera's pose every frame while that camera is active.
/// </summary>
public class CameraMatchScript : MonoBehaviour
{
    public GameObject mainCamera;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (mainCamera != null && mainCamera.activeSelf)
        {
            gameObject.transform.position = mainCamera.transform.position;
            gameObject.transform.rotation = mainCamera.transform.rotation;
        }
	}
}

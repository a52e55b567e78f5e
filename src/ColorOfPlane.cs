using UnityEngine;

/// <summary>
/// Tints this mesh each frame with the parent capture point's current colour.
/// </summary>
public class ColorOfPlane : MonoBehaviour
{
    internal Shader shader1;

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The shader lookup runs every frame; a parent CapturePoint is required.
        shader1 = Shader.Find("Sprites/Default");
        GetComponent<MeshRenderer>().material.shader = shader1;
        Color color1 = GetComponentInParent<CapturePoint>().curColor;
        GetComponent<MeshRenderer>().material.color = color1;
    }
}

using UnityEngine;

public class LookAtScript : MonoBehaviour {

	Transform cam;
	Transform mytrans;
	
	
	
	// Use this for initialization
	void Start () {
		// The camera is cached once, so a later change of main camera is not followed.
		cam = Camera.main.transform;
		mytrans = transform;
	}
	
	// Update is called once per frame
	void Update () {

		mytrans.LookAt(cam.position);
	
	}
}

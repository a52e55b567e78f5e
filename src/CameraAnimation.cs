/*
 * Makes the camera bob while the player walks on the ground with movement input. The bob phase
 * advances by the distance the player actually moved, so the rate follows travel rather than time.
 * The camera's local position is set from that phase, and its depth is taken from the Gun on the
 * same object.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {
	public PlayerController player;
	public Gun gunP;
	public Animator anim;

	internal float f_headBobStepCounter;
	internal Vector3 v_partentLastPos;
	internal float f_eyeHeightRatio;

	internal float xMov;
	internal float yMov;
	public float f_headBobSpeed = 0.06f;
	public float f_hbAmountX = 0.37f;
	public float f_hbAmountY = 0.14f;

	public float offset = 0.08f;

	// Use this for initialization
	void Start () 
	{
		// Expects the PlayerController on the grandparent of this camera.
		player = transform.parent.transform.parent.GetComponent<PlayerController> ();
		gunP = GetComponent<Gun> ();
		v_partentLastPos = player.transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		xMov = Input.GetAxis ("Horizontal");
		yMov = Input.GetAxis ("Vertical");


		// Bobs only on the ground and with movement input.
		if (player.IsGrounded() 
				   && (xMov != 0 || yMov != 0)) 
		{
			// At f_headBobSpeed 0.06, one unit of travel moves the phase by 0.06 radians.
			f_headBobStepCounter += Vector3.Distance(v_partentLastPos, player.transform.position) * f_headBobSpeed;

			// The vertical term uses twice the phase, so the camera dips twice per side-to-side
			// swing. It is shifted by the gun's Y scale and by offset.
			Vector3 pos = new Vector3 (
								Mathf.Sin (f_headBobStepCounter) * f_hbAmountX * 1,
								Mathf.Cos (f_headBobStepCounter * 2) * f_hbAmountY * -1 * (1)  + gunP.transform.localScale.y*f_headBobSpeed - gunP.transform.localScale.y/2 + offset,
								gunP.transform.localPosition.z);

			transform.localPosition = pos;
			// Updated only while bobbing, so the distance covered in the air or without input
			// counts toward the phase on the next bobbing frame.
			v_partentLastPos = player.transform.position;
		}
	
	}
}

using UnityEngine;

/// <summary>
/// Drives the shader float "_Opa_power" between 1 and 0 once the start delay in timer has run out.
/// </summary>
public class MatLerp : MonoBehaviour {

	public bool toggle = true;
	public float i = 1;
	public float timer = 3;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (timer <= 0) {
			if (i >= 0 && toggle){
				// Lerp(i, 0, dt) closes dt of the gap each frame, so i eases down toward 0.
				i = Mathf.Lerp (i, 0, Time.deltaTime);
			} else if (toggle == false) {
				i = Mathf.Lerp (i, 1, Time.deltaTime);
			}
		} else {
			timer -= Time.deltaTime;
		}

		// The 0.001 margins flip toggle before i reaches an exact 0 or 1.
		if (i <= 0.001f && toggle){
			toggle = false;
		} else if (i >= 0.999f && toggle == false){
			toggle = true;
		}

		GetComponent<MeshRenderer>().material.SetFloat("_Opa_power" , i);
	
	}
}

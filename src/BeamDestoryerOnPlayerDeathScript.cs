using UnityEngine;

/// <summary>
/// Destroys this beam once the linked player reports death.
/// </summary>
public class BeamDestoryerOnPlayerDeathScript : MonoBehaviour {

	public HealthSystem player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// With no player assigned the beam is never removed here.
		if (player != null && player.death)
		{
			Destroy (gameObject);
		}
	}
}

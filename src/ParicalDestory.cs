using UnityEngine;

/// <summary>
/// Removes its own GameObject on the first particle collision it receives.
/// </summary>
public class ParicalDestory : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Unity calls this only when the particle system has collision messages enabled.
	/// </summary>
	void OnParticleCollision (GameObject other)
	{
		Destroy (gameObject);
	}
}

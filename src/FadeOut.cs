using UnityEngine;

/// <summary>
/// Hides this object 3 seconds after its animator becomes active.
/// </summary>
public class FadeOut : MonoBehaviour {

	public Animator anime;
	float timer = 0.0f;
	float time = 3.0f;

	// Use this for initialization
	void Start () 
	{
		timer = time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (anime.isActiveAndEnabled)
		{
			if (timer <= 0) {
				// The timer is reset so the next activation waits the full 3 seconds again.
				timer = time;
				anime.enabled = false;
				gameObject.SetActive (false);
			} else {
				timer -= Time.deltaTime;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Hit marker that fades over maxTime seconds and then destroys itself.
/// </summary>
public class DamageIndicator : MonoBehaviour {

	public float timer;
	public float maxTime;
	public bool isHit;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {

		if (isHit) 
		{
			if (timer >= maxTime) 
			{
				Destroy (gameObject);
			}

			timer += Time.deltaTime;

			// The fade is restarted every frame while hit, over the time left, so it ends at maxTime.
			GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0, maxTime - timer, false);

		}
	}
}

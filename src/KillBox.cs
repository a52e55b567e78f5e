using UnityEngine;

/// <summary>
/// Marks players and enemies entering the box for death.
/// </summary>
public class KillBox : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.tag == "Player" ||c.gameObject.tag == "Enemy")
		{
			c.gameObject.GetComponent<HealthSystem>().deathByBox = true;
		}
	}
}

using UnityEngine;

/// <summary>
/// Deactivates its object the first frame a HealthSystem on it reports death.
/// </summary>
public class SecondPlayerModel : MonoBehaviour {


    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Objects without a HealthSystem stay active.
        if (GetComponent<HealthSystem>() != null && GetComponent<HealthSystem>().death)
        {
            gameObject.SetActive(false);
        }
	}
}

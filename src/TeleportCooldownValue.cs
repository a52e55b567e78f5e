using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Slider on this object as teleportCooldownValue, replacing any Inspector value.
/// </summary>
public class TeleportCooldownValue : MonoBehaviour {

    public Slider teleportCooldownValue;

    // Use this for initialization
    void Start () {
        teleportCooldownValue = GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

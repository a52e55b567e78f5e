/*
 * Drives a networked player's overhead display. For copies not owned locally, it turns a rotator
 * object toward the scene's MouseScript object every frame. Callers can show exactly one of three
 * class objects and set the shown name text. Awake caches the PhotonView and MouseScript, so
 * Update needs both to be present.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameDisplay : MonoBehaviour {
    public GameObject g_rotator;

    public GameObject g_rifleClass;
    public GameObject g_shotgunClass;
    public GameObject g_sniperClass;

    public PhotonView myPhotonView;
    public GameObject textName;
    internal MouseScript cMouse;

    // Use this for initialization
    void Awake ()
    {
        myPhotonView = GetComponent<PhotonView>();
        cMouse = FindObjectOfType<MouseScript>();
    }
	
	// Update is called once per frame
	void Update () {
        // Only remote copies rotate; the owning client's display keeps its orientation.
        if (!myPhotonView.isMine)
        {
            g_rotator.transform.LookAt(cMouse.transform.position);
        }
    }

    public void rifle()
    {
        // Each switch method turns on its own object and off the other two, skipping unassigned
        // ones; the activeSelf checks avoid redundant SetActive calls.
        if (g_rifleClass != null && !g_rifleClass.activeSelf)
        {
            g_rifleClass.SetActive(true);
        }

        if (g_shotgunClass != null && g_shotgunClass.activeSelf)
        {
            g_shotgunClass.SetActive(false);
        }

        if (g_sniperClass != null && g_sniperClass.activeSelf)
        {
            g_sniperClass.SetActive(false);
        }
    }

    public void shotgun()
    {
        if (g_rifleClass != null && g_rifleClass.activeSelf)
        {
            g_rifleClass.SetActive(false);
        }

        if (g_shotgunClass != null && !g_shotgunClass.activeSelf)
        {
            g_shotgunClass.SetActive(true);
        }

        if (g_sniperClass != null && g_sniperClass.activeSelf)
        {
            g_sniperClass.SetActive(false);
        }
    }

    public void sniper()
    {
        if (g_rifleClass != null && g_rifleClass.activeSelf)
        {
            g_rifleClass.SetActive(false);
        }

        if (g_shotgunClass != null && g_shotgunClass.activeSelf)
        {
            g_shotgunClass.SetActive(false);
        }

        if (g_sniperClass != null && !g_sniperClass.activeSelf)
        {
            g_sniperClass.SetActive(true);
        }
    }

    public void AssignName(string name)
    {
        // textName must carry a Text component.
        textName.GetComponent<Text>().text = name;
    }
}

/*
 * Gives lazy static access to the scene's OfflineManager, finding it on first use and again
 * whenever the cached one is gone.
 */
using UnityEngine;

public class OfflineManager : MonoBehaviour
{
    private static OfflineManager _instance;

    public static OfflineManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<OfflineManager>();
            }

            return _instance;
        }
    }
    // Use this for initialization
    void Start ()
    {
	
	}
	

}

/*
 * Holds the current spawn point and a list of spawn points for the scene, reached through a static
 * instance that is found on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnPointManager : MonoBehaviour
{
    static private SpawnPointManager _instance;
    static public SpawnPointManager instance
    {
        get
        {
            // The scene search runs only while the cached reference is null, and a destroyed Unity
            // object also compares as null, which sends it back to the search.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SpawnPointManager>();
            }

            return _instance;
        }
    }


    public GameObject currentSpawnPoint;

    public List<GameObject> l_spawnPoints = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

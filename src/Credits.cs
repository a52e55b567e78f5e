using UnityEngine;

/// <summary>
/// Scene switching for menu buttons by build index.
/// </summary>
public class Credits : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

       public void LoadMainScene()
    {
        // Index 0 is loaded as the main scene, and index 2 as the credits.
        Application.LoadLevel(0);
    }

       public void LoadCredits()
       {
           Application.LoadLevel(2);
       }
}

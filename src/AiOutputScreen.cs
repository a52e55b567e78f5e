using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Holds this object's Text for others to write AI output into.
/// </summary>
public class AiOutputScreen : MonoBehaviour {
    public Text aiOutputScreen;
    // Use this for initialization
    void Start()
    {


        aiOutputScreen = GetComponent<Text>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}

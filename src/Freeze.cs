using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Holds this object's Image for the freeze effect.
/// </summary>
public class Freeze : MonoBehaviour
{
    public Image freeze;
    // Use this for initialization
    void Start()
    {


        freeze = GetComponent<Image>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the Animator's blink flag from whether the Button is interactable, checked every frame.
/// </summary>
public class UiEnabledBlink : MonoBehaviour {

    private Button button;
    private Animator anime;

    // Use this for initialization
    void Start () {

        button = GetComponent<Button>();
        anime = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        if (button.interactable)
        {
            // The parameter name must match the Animator exactly, spelling included, or the call
            // has no effect.
            anime.SetBool("Falshing", true);
        }
        else
        {
            anime.SetBool("Falshing", false);
        }
    }
}

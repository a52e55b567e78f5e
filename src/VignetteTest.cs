using UnityEngine;
using UnityEngine.UI;

public class VignetteTest : MonoBehaviour {

    public Image vignette;

    void Start()
    {
        vignette = GetComponent<Image>(); // Used to Fade health vellow eyes
    }

    /// <summary>
    /// Holding P fades the vignette in over 0.1 s; releasing it fades the vignette out over 0.5 s.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            vignette.CrossFadeAlpha(255, 0.1f, false); // Creating the vignette effect when there's little health
        }
        if (Input.GetKeyUp(KeyCode.P))
        {
            vignette.CrossFadeAlpha(0, 0.5f, false); // Creating the vignette effect when there's little health
        }
    }
}

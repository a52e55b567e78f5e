/*
 * Shows textOutput on the Text under a Player-tagged collider while it stays inside this trigger,
 * saving the previous text on enter and putting it back on exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionScript : MonoBehaviour {

    public string textOutput;

    string lastDisplay;
    bool doorOpen;
    Text guiDisplay;
    void Update()
    {
        if (doorOpen && Input.GetKey(KeyCode.F))
        {
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            doorOpen = true;

            // The first Text found under the entering object gets the message.
            guiDisplay = c.gameObject.GetComponentInChildren<Text>();
            lastDisplay = guiDisplay.text;
            guiDisplay.text = textOutput;
        }

    }
    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            doorOpen = false;
            guiDisplay.text = lastDisplay;

            guiDisplay = null;
        }
    }
}

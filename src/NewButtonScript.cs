/*
 * Swaps a UI button's image material and label color among idle, hovered and disabled looks.
 * Update reapplies the idle look unless the hover flag is set, and applies the disabled look,
 * clearing the flag, whenever the button is not interactable. The hover methods change only
 * material and flag, and only while interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewButtonScript : MonoBehaviour {

	public Material startingMat;
	public Material mouseOverMat;
	public Material endingMat;
	bool mouse;
	public Color startingColor;
	public Color endingColor;
	
	// Use this for initialization
	void Start () {
		
		GetComponent<Image>().material = startingMat;
		GetComponentInChildren<Text>().color = startingColor;
	}



	
	// Update is called once per frame
	void Update () {

		// The hover flag keeps this branch from overwriting the hover material each frame.
		if(GetComponent<Button>().interactable == true && mouse == false)
		{
			GetComponent<Image>().material = startingMat;
			GetComponentInChildren<Text>().color = startingColor;
		}
		else if(GetComponent<Button>().interactable == false)
		{	
			GetComponent<Image>().material = endingMat;
			GetComponentInChildren<Text>().color = endingColor;
			mouse = false;
			
		}	
	}

	public void MouseOverEnterLanvilia()
	{

		if(GetComponent<Button>().interactable == true)
		{
		GetComponent<Image>().material = mouseOverMat;
		mouse = true;
		}

	}
	public void MouseOverExitLanvilia()
	{
		if(GetComponent<Button>().interactable == true)
		{
		GetComponent<Image>().material = startingMat;
		mouse = false;
		}
	}
}

/*
 * Every two seconds, sends a display RPC to all clients. Each client then destroys its old name
 * labels and builds one Text per waiting-room player. The label goes under redPanel when Team is
 * true and under bluePanel otherwise, and labels stack downward from textBox's or textBox2's
 * position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
 
public class PlayerList : MonoBehaviour {
    
	public GameObject textBox;
	public GameObject textBox2;

	public float timer;

	private int buttonCounter;
	private int buttonCounter2;

	public List< GameObject >  currentButtonsInScene = new List <GameObject> ();		

	public GameObject redPanel;
	public GameObject bluePanel;

	RectTransform rect;
	RectTransform rect2;

	// Use this for initialization
	void Start () {
		rect = textBox.GetComponent<RectTransform> ();
		rect2 = textBox2.GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		if(timer <= 0){				
			// AllBuffered also stores each call on the server, so players who join later replay
			// the buffered calls when they arrive.
			this.GetComponent<PhotonView>().RPC ("display", PhotonTargets.AllBuffered);
			timer = 2.0f;
		}
		else {
			timer -= Time.deltaTime;
		}
    }
	
	
	[RPC]
	public void display(){
		
		destroyMenu ();
		
		buttonCounter = 0;
		buttonCounter2 = 0;

		
		if(PhotonNetwork.connected && PhotonNetwork.inRoom){
			
			foreach (PhotonPlayer p in PhotonNetwork.playerList) {

				if(p.InWaitingRoom == true){

					GameObject g = Instantiate (textBox, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
					
					Vector3 v;
					
					if(p.Team == true){
						v = rect.position;
						// Each team has its own counter, so the third red player sits 30 units
						// below textBox, at offsets 0, -15 and -30.
						v.y = rect.position.y + (-buttonCounter * 15);
						g.transform.SetParent (redPanel.transform);
						buttonCounter++;
					}
					else {
						v = rect2.position;
						v.y = rect2.position.y + (-buttonCounter2 * 15);
						g.transform.SetParent (bluePanel.transform);
						buttonCounter2++;
					}

					g.transform.position = v;
					g.transform.localScale = new Vector3(1,1,1);
					currentButtonsInScene.Add(g);
					
					g.GetComponent<Text>().text = p.name;
				}
				
			}		
		}
		
	}
	
	
	public void destroyMenu(){
		
		foreach (GameObject b in currentButtonsInScene) {
			Destroy (b);
		}
		
		currentButtonsInScene.Clear ();
		
	}
}

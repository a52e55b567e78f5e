/*
 * Counts down from 3 seconds once StartWaitingTimer is called and hides its own object when the
 * countdown reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartTimer : MonoBehaviour {

	Text timerText;
	bool StartTimer = false;
	float timer = 0;
	int i_timer = 0;
	float time = 3;

	// Use this for initialization
	void Start () {
	
		timerText = GetComponentInChildren<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		if (StartTimer)
		{
			if (timer <= 0)
			{
				gameObject.SetActive(false);
			}
			else
			{
				timer -= Time.deltaTime;
				// Rounds up for display, so 2.4 s left shows 3 and 0.3 s shows 1.
				i_timer = (int)timer+1;
				timerText.text = i_timer.ToString();
			}
		}
	}

	public void StartWaitingTimer()
	{
		StartTimer = true;
		timer = time;
	}
	public void StopWaitingTimer()
	{
		StartTimer = false;
	}
}

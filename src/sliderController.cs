/*
 * Drives one of three sliders, chosen by the name of this object. The two music bars start at 0.5.
 * Score-bar moves set game_controller's per-type score and notify the game_controller object.
 */
using UnityEngine;
using SmartFoxClientAPI.Data;

public class sliderController : MonoBehaviour
{ 
	private GameObject     slider_score;
	private GameObject     game_control;
	private UISlider     UIS_score;
	private UISlider     UIS_musicbar1;
	private UISlider     UIS_musicbar2;

	public float         times;

	// Use this for initialization
	void Awake ()
	{
		game_control = GameObject.Find("game_controller");
					
		if (this.gameObject.name == "musicbar1")
		{
			UIS_musicbar1 = GameObject.Find("musicbar1").GetComponent<UISlider>();
			UIS_musicbar1.Value = 0.5f;
		}
		else if (this.gameObject.name == "musicbar2")
		{
			UIS_musicbar2 = GameObject.Find("musicbar2").GetComponent<UISlider>();
			UIS_musicbar2.Value = 0.5f;
		}
		else if (this.gameObject.name == "bar_score")
		{
			slider_score = GameObject.Find("bar_score");
			UIS_score    = slider_score.GetComponent<UISlider>();
		}
	}
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	private void OnScoreBarMove()
	{   
		if (this.gameObject.name == "bar_score")
		{
			// Values below 0.05 are raised to 0.05, so the score is at least 10.
			if (UIS_score.Value < 0.05f) 
			{
				UIS_score.Value=0.05f;
			}
			// Snaps to steps of 0.05. For example, 0.23 / 0.05 = 4.6, which rounds to 5 and gives
			// a score of 50.
			times              = Mathf.Round(UIS_score.Value/0.05f);
			game_controller.scoreEachType =times*10;
			game_controller.ST_scoreeachtype.Text=times*10+"";
			game_control.SendMessage("changeScoreBy10","");  
		}
	}
}

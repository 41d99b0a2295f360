/*
 * When the object starts, it shows the player's stage number and stage progress as a fill bar and
 * a whole-number percentage. Coming from the game-over screen, the starting progress is taken from
 * animFrom, given in percent, instead of the saved value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearScriptCool : MonoBehaviour {

	private float tierProgress;
	private bool decreaseAnim, increaseAnim;
	private double targetPercent, currentPercent;
	private Image progressBar;
	private Text progressText;
	public Text stageText;
	public float waitTime = 10.0f;
	public bool fromGameOver;
	public double animFrom, animTo;
	public int stageOnlyForShowing;

	// Use this for initialization
	void Start () {

		int stageInt = PlayerGameData.current.stage;
		stageText.text = "STAGE " + stageInt;

		Debug.Log ("PlayerGameData.current.stageProgress: " + PlayerGameData.current.stageProgress);
		tierProgress = PlayerGameData.current.stageProgress;

		if(this.fromGameOver){
			// animFrom is a percentage while fillAmount wants 0 to 1, so 40 becomes 0.4.
			tierProgress = (float)(animFrom / 100);
		}

		// Relies on child order: child 1 holds the bar Image, and child 1 of child 0 holds the
		// percentage Text.
		progressBar = transform.GetChild (1).gameObject.GetComponent<Image> ();
		progressBar.fillAmount = tierProgress;

		progressText = transform.GetChild (0).transform.GetChild(1).gameObject.GetComponent<Text>();
		// Truncation drops the fraction, so a progress of 0.456 shows as 45%, not 46%.
		currentPercent = System.Math.Truncate (tierProgress * 100);
		progressText.text = currentPercent.ToString () + "%";
	}
}

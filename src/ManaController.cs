/*
 * Tracks one player's mana, regenerating it at a fixed rate capped at maxMana. The value is shown
 * on an optional slider and text pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaController : MonoBehaviour {
	public float initialMana;
	public float maxMana;
	public float currentMana;
	public float manaRegenPerSecond;
	public GameObject sliderGO;
	public GameObject textGO;

	private Slider manaBar;
	private Text manaText;

	void Awake () {
		currentMana = initialMana;

		// The UI is optional; without both objects, only the number is tracked.
		if (sliderGO != null && textGO != null) {
			manaBar = sliderGO.GetComponent<Slider> ();
			manaText = textGO.GetComponent<Text> ();
			manaBar.maxValue = maxMana;
			manaBar.value = currentMana;
			manaText.text = currentMana.ToString ();
		}
	}

	void FixedUpdate () {
		// The rate is per second, scaled by the physics step, so 2 per second at a 0.02 s step
		// adds 0.04.
		currentMana += manaRegenPerSecond * Time.fixedDeltaTime;

		if (manaBar != null && manaText != null) {
			manaBar.value = currentMana;
			// Floors the display, so 12.96 reads as 12.
			manaText.text = Mathf.FloorToInt (currentMana).ToString ();
		}

		if (currentMana > maxMana) {
			currentMana = maxMana;
		}
	}

	public void consumeMana(float manaPoints){
		// There is no floor here; regeneration continues from whatever value results.
		currentMana -= manaPoints;
	}
}

/*
 * Runs the settings panel. Opening it pauses the game, loads the saved music and effects volumes
 * into two sliders and applies them to the AudioSources on the AudioController object. Closing it
 * resumes play and saves the slider values. Each mute button zeroes its slider and swaps its icon.
 * The next toggle, or any later volume update, clears the mute state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {

	public GameObject settingsPanel;
	public Slider musicVolumeSlider;
	public Text musicVolumeText;
	public Slider effectsVolumeSlider;
	public Text effectsVolumeText;
	public Button musicMuteButton;
	public Button effectsMuteButton;
	public Sprite muteOFFSprite;
	public Sprite muteONSprite;

	private bool musicMute;
	private bool effectsMute;

	AudioSource musicSource;
	AudioSource soundsSource;

	void Start(){
		GameObject audioController = GameObject.Find ("AudioController");
		soundsSource = audioController.GetComponent<AudioSource> ();
		// Effects play through the source on the object itself, and music through the source on
		// its first child.
		musicSource = audioController.transform.GetChild (0).GetComponent<AudioSource> ();
	}

	public void ShowSettings(){
		settingsPanel.SetActive (true);


		// Reloads persisted data, so the sliders start from the last saved volumes.
		PersistenceController.Load();

		musicVolumeSlider.value = PlayerGameData.current.musicVolume;
		// Applies the slider value to the source and label; a mute flag still set from an earlier
		// opening is cleared by this call.
		UpdateMusicVolume ();
		effectsVolumeSlider.value = PlayerGameData.current.effectsVolume;
		UpdateEffectsVolume ();

		// timeScale 0 pauses time-scaled gameplay while the panel is open; HideSettings restores
		// 1.
		Time.timeScale = 0;
	}

	public void HideSettings(){
		settingsPanel.SetActive (false);
		Time.timeScale = 1;
		// A muted channel saves as 0, since muting zeroed its slider.
		PlayerGameData.current.musicVolume = musicVolumeSlider.value;
		PlayerGameData.current.effectsVolume = effectsVolumeSlider.value;
		PersistenceController.Save ();
	}

	public void UpdateMusicVolume(){
		float sliderValue = musicVolumeSlider.value;
		// Slider values are percentages and AudioSource.volume runs from 0 to 1, so 60 gives 0.6.
		musicSource.volume = sliderValue / 100;
		musicVolumeText.text = sliderValue.ToString ();

		if (musicMute) {
			// A volume change on a muted channel toggles it back to unmuted.
			MuteMusic ();
		}
	}

	public void UpdateEffectsVolume(){
		float sliderValue = effectsVolumeSlider.value;
		soundsSource.volume = sliderValue / 100;
		effectsVolumeText.text = sliderValue.ToString ();

		if (effectsMute) {
			MuteEffects ();
		}
	}

	public void MuteMusic(){
		if (musicMute) {
			musicMute = false;
			musicMuteButton.gameObject.GetComponent<Image> ().sprite = muteOFFSprite;
		} else {
			// The slider is zeroed before the flag is set. So a value-changed handler that calls
			// UpdateMusicVolume still sees musicMute as false and does not undo the mute.
			musicVolumeSlider.value = 0;
			musicMute = true;
			musicMuteButton.gameObject.GetComponent<Image> ().sprite = muteONSprite;
		}
	}

	public void MuteEffects(){
		if (effectsMute) {
			effectsMute = false;
			effectsMuteButton.gameObject.GetComponent<Image> ().sprite = muteOFFSprite;
		} else {
			effectsVolumeSlider.value = 0;
			effectsMute = true;
			effectsMuteButton.gameObject.GetComponent<Image> ().sprite = muteONSprite;
		}
	}
}

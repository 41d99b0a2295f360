/*
 * Plays one-shot sound effects through the AudioSource on this GameObject. Each sound has its own
 * public method, so buttons and other scripts can trigger it by name. Start reads the saved
 * effects volume once. Each play method does nothing when the source or its clip is missing, so
 * unassigned clips are simply silent.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	
	AudioSource source;

	public AudioClip menu_button_click;
	public AudioClip win;
	public AudioClip freeze;
	public AudioClip fireball;
	public AudioClip regen;
	public AudioClip defeat;
	public AudioClip attack;
	public AudioClip towerShoot;
	public AudioClip defense;

	public AudioClip bloop;

	// Use this for initialization
	void Start () {
		// The AudioSource must sit on this same GameObject. SettingsController later changes the
		// volume of the AudioSource it finds on the object named AudioController.
		source = this.gameObject.GetComponent<AudioSource>();
		// The saved volume is a percentage and AudioSource.volume runs from 0 to 1, so a saved 75
		// becomes 0.75.
		source.volume = PlayerGameData.current.effectsVolume / 100;
	}

	public void playMenuButtonClick(){
		if (source != null && menu_button_click != null) {
			// PlayOneShot lets this clip overlap sounds already playing on the same source instead
			// of cutting them off.
			source.PlayOneShot (menu_button_click);
		}
	}

	public void playWin(){
		if (source != null && win != null) {
			source.PlayOneShot (win);
		}
	}

	public void playFreeze(){
		if (source != null && freeze != null) {
			source.PlayOneShot (freeze);
		}
	}

	public void playFireball(){
		if (source != null && fireball != null) {
			source.PlayOneShot (fireball);
		}
	}

	public void playRegen(){
		if (source != null && regen != null) {
			source.PlayOneShot (regen);
		}
	}

	public void playDefeat(){
		if (source != null && defeat != null) {
			source.PlayOneShot (defeat);
		}
	}

	public void playAttack(){
		if (source != null && attack != null) {
			source.PlayOneShot (attack);
		}
	}

	public void playTowerShoot(){
		if (source != null && towerShoot != null) {
			source.PlayOneShot (towerShoot);
		}
	}

	public void playDefense(){
		if (source != null && defense != null) {
			source.PlayOneShot (defense);
		}
	}

	public void playBloop(){
		if (source != null && bloop != null) {
			source.PlayOneShot (bloop);
		}
	}
}

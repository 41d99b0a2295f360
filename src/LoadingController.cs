/*
 * Starts loading the map-generation scene in the background as soon as this object starts, and
 * mirrors the load's progress in a slider every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadingController : MonoBehaviour {

	public Slider loadingSlider;
	AsyncOperation async = null;


	// Use this for initialization
	void Start () {
		AsyncLoadLevel("GenerateMapGameScene");
	}
	
	// Update is called once per frame
	void Update () {
		if(async != null){
			// progress runs from 0 to 1, so the slider fills fully only with that range.
			loadingSlider.value = async.progress;
		}
	}

	void AsyncLoadLevel(string levelName) {
		async = SceneManager.LoadSceneAsync (levelName);

		Load();
	}

	IEnumerator Load() {
		yield return async;
	}
}

/*
 * Starts each level's opening from the selected level index: index 0 shows the first cut-scene
 * object, indexes 1 to 24 go straight to the loading screen, and any other index does nothing.
 * Public methods type the story text, fire the fade-out trigger with a stage analytics event, and
 * skip ahead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CutSceneManager : MonoBehaviour {

	public Animator CutSceneLayer;
	public GameObject[] CutScene;
	public GameObject StoryLinePaper;
	public Text StoryLineTxt;
	public Text TheENd;
	public Button SkipBtn;

	public void Start () {
		Time.timeScale = 1;
		StoryLinePaper.SetActive (false);
		PlayCutScene ();
	}

	public void FadeOut(){
		// Integer division groups levels in threes, so selectedLevel 7 logs stage 2.
		SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:Stage:" + Constants.selectedLevel / 3);
		CutSceneLayer.SetTrigger ("fadeOut");
	}

	public void LoadNextLevel(){
		SingeltonBase<GameManager>.Instance.LoadLoadingScreen (2);
	}

	public void LoadMainMenu(){
		SingeltonBase<GameManager>.Instance.LoadLoadingScreen (1);
	}

	public void LoadStoryText(){
		StoryLinePaper.SetActive (true);
		StartCoroutine (TypeWriter (Constants.StoryLine [0]));
	}

	void PlayCutScene(){
		switch (Constants.selectedLevel) {
		case 0:
			CutScene [0].SetActive (true);
			break;
		case 1: case 2: case 3: case 4: case 5: case 6:
		case 7: case 8: case 9: case 10: case 11: case 12:
		case 13: case 14: case 15: case 16: case 17: case 18:
		case 19: case 20: case 21: case 22: case 23: case 24:
			LoadNextLevel ();
			break;
		}
	}

	void showTheEnd(){
		TheENd.gameObject.SetActive (true);
	}

	/// <summary>
	/// Adds one character every 0.065 s in scaled time, so 100 characters take 6.5 s, then waits 2
	/// s more.
	/// </summary>
	IEnumerator TypeWriter(string stringlevelText){
		int index = 0;
		string str = string.Empty;
		while (index < stringlevelText.Length) {
			str += stringlevelText [index++];
			StoryLineTxt.text = str;
			yield return new WaitForSeconds (0.065f);
		}
		yield return new WaitForSeconds (2f);
	}

	public void Skip(){
		// Disabled first so repeated taps cannot start more loads.
		SkipBtn.interactable = false;
		SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.BUTTONCLICKSOUND);
		LoadNextLevel ();
	}

	public void Continue(){
		SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.BUTTONCLICKSOUND);
	}
}

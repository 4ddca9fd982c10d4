/*
 * Builds a level along the z axis from the settings chosen by Constants.selectedLevel, then runs
 * its completion and failure flow. Patch prefabs named by comma-separated codes are spawned at a
 * shared cursor, and ParseLevelType collects enemy anchors and power-up objects from each one;
 * enemies and shields are placed on those collections afterwards. Level 24 runs an endless mode
 * that builds ':'-separated batches on demand. Completion and failure each latch once and schedule
 * sounds, popups, analytics events and ads with Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Spawn cursor: each code is placed here, then z moves forward by getNextPatchPoint so patches
	/// line up end to end.
	/// </summary>
	public Vector3 LevelSpawnPosition = Vector3.zero;
    /// <summary>
    /// Z gap used for "G1" codes; set from the level index, and widened by 2 after each endless
    /// batch.
    /// </summary>
    float spaceBetweenPatches = 10f;

    public GameObject[] HumanEnemies;
	public GameObject[] staticHurdles;
    public GameObject[] movingHurdles;
    public GameObject[] Patches;
    public GameObject spawnManagerParent;

    /// <summary>
    /// Filled in spawn order from every patch's "Enemies" and "PowerUp" children; DeletePatches
    /// leaves them intact, so indexes used by later endless enemy batches stay valid.
    /// </summary>
    List<Vector3> EnemyPositions = new List<Vector3>();
    List<GameObject> Shields = new List<GameObject>();
    private List<GameObject> patchesList = new List<GameObject>();

	public bool isLevelComplete=false;
	public bool isLevelFailed = false;

	public int CurrentLevel;

	public enum LevelType {killType};
	[System.Serializable]
	public class AllLevels {
		public int LevelsNumber;
		public string LevelHurdlesType;
		public string LevelPatchesType;
        public int shieldCount;
	}
	
	public AllLevels[] CompleteAllLevels;
	int EnemiesCount;

    GameObject currentPatch;
    References refObj;

	// Use this for initialization
	void Start ()
	{
		if (UserPrefs.isSound)
			SingeltonBase<SoundManager>.Instance.UnMuteSound ();

		if (UserPrefs.isMusic)
			SingeltonBase<SoundManager>.Instance.UnMuteMusic ();

        SingletonForScripts<AdsManager>.Instance.RequestForAd();
		LoadLevel (Constants.selectedLevel);
        SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelStart:" + (Constants.selectedLevel+1));
    }

    /// <summary>
    /// Example: level 7 falls in 5 to 9 and gets 7; level 24 and any negative index fall through to
    /// 8.
    /// </summary>
    void SetSpaceBetweenPatches() {
        if (Constants.selectedLevel >= 0 && Constants.selectedLevel <= 4) {
            spaceBetweenPatches = 5f;
        }
        else if (Constants.selectedLevel >= 5 && Constants.selectedLevel <= 9) {
            spaceBetweenPatches = 7f;
        }
        else if (Constants.selectedLevel >= 10 && Constants.selectedLevel <= 12) {
            spaceBetweenPatches = 9f;
        }
        else {
            spaceBetweenPatches = 8f;
        }
    }

	public void LoadLevel(int LevelID){
		// Keeps the camera's x and y and puts it 8.13 units behind the player on z, before any "S"
		// patch moves the player.
		SingletonForScripts<References>.Instance.cameraFollow.gameObject.transform.position = new Vector3(SingletonForScripts<References>.Instance.cameraFollow.gameObject.transform.position.x,
		                                                                                                  SingletonForScripts<References>.Instance.cameraFollow.gameObject.transform.position.y,
		                                                                                                  SingletonForScripts<References>.Instance.player.transform.position.z - 8.13f);

        // LevelID only picks endless or normal mode; the builders below read
        // Constants.selectedLevel. Enemies must come after CreateLevels, which fills the anchor
        // list they use.
        if (LevelID == 24) {
            InitiateEndlessLevels();
        }else{
            CreateLevels();
            InstantiateEnemies(LevelID);
            InstantiateShields();
        }

        if (!UserPrefs.isTutorialFinished && Constants.selectedLevel == 1) {
            SingletonForScripts<References>.Instance.ControlButtons[0].gameObject.SetActive(false);
            Debug.Log("SELECTED LEVEL: " + Constants.selectedLevel);
        }
        
        Debug.Log("TUTORIAL FINISHED: " + UserPrefs.isTutorialFinished);

        SingletonForScripts<References>.Instance.hud.SetActive (true);
		isLevelComplete = false;
		Constants.isLevelComplete = isLevelComplete;
		isLevelFailed = false;
        Time.timeScale = 1;
		SingletonForScripts<References>.Instance.jumpButton.SetActive(false);
        SingletonForScripts<References>.Instance.speedUpButton.SetActive(false);
		StartCoroutine (startGame());
	}

    /// <summary>
    /// Waits 8 s on the unfinished tutorial at level 0 and 4.7 s otherwise, in scaled time.
    /// </summary>
    public IEnumerator startGame() {
        if (!UserPrefs.isTutorialFinished && Constants.selectedLevel == 0) {
            yield return new WaitForSeconds(8f);
        }
        else {
            yield return new WaitForSeconds(4.7f);
        }

        // Buttons appear only when the tutorial is done or the level is neither 0 nor 1; otherwise
        // they stay as LoadLevel left them.
        if (UserPrefs.isTutorialFinished || (Constants.selectedLevel != 0 && Constants.selectedLevel != 1)) {
            SingletonForScripts<References>.Instance.jumpButton.SetActive(true);
            SingletonForScripts<References>.Instance.speedUpButton.SetActive(true);
            SingletonForScripts<References>.Instance.ControlButtons[0].gameObject.SetActive(true);
            SingletonForScripts<References>.Instance.ControlButtons[1].gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// The latch makes saving, sounds and popups run once even when this is called more than once.
	/// </summary>
	public void CheckLevelComplete(){

        SingletonForScripts<References>.Instance.hud.SetActive (false);
		if(isLevelComplete==false){

			isLevelComplete = true;
			Constants.isLevelComplete = true;

			SingeltonBase<GameManager>.Instance.SaveNextLevel (Constants.selectedLevel);
            Invoke("LevelCompleteEffectSound", 2f);

			SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.DOOR_OPENING_SOUND);

            // Until the player has rated, finishing level 2, 5 or 8 schedules the rate-us popup at
            // 3 s instead of the level-complete popup; every other case schedules that popup at 5
            // s.
            if (UserPrefs.isRatesUS == false) {
                if (Constants.selectedLevel == 2 || Constants.selectedLevel == 5 || Constants.selectedLevel == 8) {
                    Invoke("ShowRateUs", 3f);
                }
                else {
                    Invoke("ShowLevelCompletePopup", 5f);
                }
            }
            else {
                Invoke("ShowLevelCompletePopup", 5f);
            }
		}

	}

	/// <summary>
	/// Latches on the first failure and opens the revive popup 1 s later; LoadLevel clears the
	/// flag.
	/// </summary>
	public void CheckLevelFail(){
		if (isLevelFailed==false) {
			isLevelFailed=true;
			Invoke("ShowRevivePopup",1f);
		}
	}

    public void ShowLevelCompletePopup() {
        if (!GameObject.FindWithTag("LevelExit")) {

            SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelComplete:" + (Constants.selectedLevel+1));
            Time.timeScale = 1;
			Variables.isLevelComplete = true;
			SingletonForScripts<AdsManager>.Instance.ShowLevelEndOrCategoryAd();
        }
    }

    public void ShowLevelFailPopup() {
        if (GameObject.FindWithTag("LevelFail") == null) {
            SingletonForScripts<References>.Instance.hud.SetActive(false);
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.LEVELFAIL);

            SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelFail:" + (Constants.selectedLevel + 1));
            Time.timeScale = 1;
			
            // Every third level goes to the ad manager instead of the fail prefab: selectedLevel 5
            // gives (5+1)%3 = 0, while selectedLevel 4 gives 2 and loads uGUIMenus/LevelFail.
            if ((Constants.selectedLevel+1)%3 == 0) {
                Variables.isLevelComplete = true;
				SingletonForScripts<AdsManager>.Instance.ShowLevelEndOrCategoryAdOnFail();
            }
            else {
				Instantiate(Resources.Load("uGUIMenus/LevelFail"));
            }
        }
    }

    public void ShowRevivePopup() {
        if (GameObject.FindWithTag("Revive") == null) {
            SingletonForScripts<References>.Instance.hud.SetActive(false);

            SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:Revive:" + (Constants.selectedLevel + 1));
            Time.timeScale = 1;
            Instantiate(Resources.Load("uGUIMenus/Revive"));
        }
    }

    private void ShowRateUs() {
        if (UserPrefs.isRatesUS == false && GameObject.FindWithTag("RateUs") == null)
            Instantiate(Resources.Load("uGUIMenus/Enjoying"));
    }
    
    void LevelCompleteEffectSound() {
        if (UserPrefs.isMusic == true) {
            SingeltonBase<SoundManager>.Instance.muteMusicExceptEffectSource();
        }
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.LEVELCOMPLETIONSOUND);
    }

    /// <summary>
    /// Anchor i takes the i-th code, so the list needs at least one code per anchor; extra codes
    /// are ignored, and the LevelID argument is not read.
    /// </summary>
    void InstantiateEnemies(int LevelID) {
        string[] HurdlesType = CompleteAllLevels[Constants.selectedLevel].LevelHurdlesType.Split(',');
        for (int i = 0; i < EnemyPositions.Count; i++) {
            ParseHurdleType(HurdlesType[i]).transform.position = EnemyPositions[i];
        }
    }

    /// <summary>
    /// Index of the last human enemy chosen; it starts at 0, so the first pick avoids prefab 0 when
    /// more than one exists.
    /// </summary>
    int lastPosition;
	/// <summary>
	/// Makes up to 10 random draws to avoid repeating the previous enemy; with a single prefab
	/// every draw is 0 and that index is used anyway.
	/// </summary>
	int GetRandomPosition(){
        var i = 0;
		for (int j=0; j<10; j++) {
			i = Random.Range (0, HumanEnemies.Length);

			if (i != lastPosition) {
				lastPosition = i;
				return i;
			}
			
		}

		lastPosition = i;
		return i;
	}

	/// <summary>
	/// Checks run in order: only the exact code "e" gives a human enemy, then any code containing
	/// "h" a moving hurdle, then "s" a static one, so "hs" yields a moving hurdle; any other code
	/// returns null.
	/// </summary>
	public GameObject ParseHurdleType(string type){

		if (type == "e") {
			//Enemies
			 return Instantiate (HumanEnemies [GetRandomPosition()]);
		}else if (type.Contains("h")){
			 return Instantiate (movingHurdles[Random.Range(0,movingHurdles.Length)]);
		}else if(type.Contains("s")){
			return Instantiate (staticHurdles [Random.Range(0,staticHurdles.Length)]);
		}
		
		return null;
	}

	bool searchIfPositionExist(int[] array1, int pos){
		if (array1 [pos] != 0)
			return false;

		return true;
	}

    void InstantiateShields() {
        if (Shields.Count <= 1)
            return;

        int count = CompleteAllLevels[Constants.selectedLevel].shieldCount;
        int j = 0;

        // The first collected anchor is never offered. Example: five anchors and shieldCount 2
        // leave four candidates, and two random inactive ones are turned on.
        Shields.RemoveAt(0);
        int i = Random.Range(0, Shields.Count);
        while (j < count && Shields.Count != 0) {
            // Active anchors are skipped but stay in the list; each activated one is removed so it
            // cannot be drawn twice, and a speed-up effect spawns 0.15 units above it.
            if (!Shields[i].activeSelf) {
                Shields[i].SetActive(true);

                j++;
                Instantiate(Resources.Load("Effects/SpeedUpBooster"), Shields[i].transform.position + Vector3.up * 0.15f, Quaternion.identity);

                Shields.RemoveAt(i);
                if (j == count) {
                    break;
                }
            }
            i = Random.Range(0, Shields.Count);
        }
    }

	/// <summary>
	/// Needs at least two full patch codes: with only one, both neighbours are empty and the first
	/// branch reads next[5].
	/// </summary>
	public void CreateLevels(){
        SetSpaceBetweenPatches();
		string[] PatchesType = CompleteAllLevels [Constants.selectedLevel].LevelPatchesType.Split(',');

        // Neighbours are looked up in this list, which lacks the "G1" gaps, so a gap between two
        // patches still compares their heights.
        string[] patches = PatchesType.Where(val => val != "G1").ToArray();

        string next;
		string previous;
        int j = 0;

        for (int i = 0; i < PatchesType.Length; i++) {
            ParseLevelType(PatchesType[i]);

            // Codes of six or more characters are full patches, and index 5 holds the height
            // digit, as in "L3B3H1" with height 1.
            if (PatchesType[i].Length >= 6){
				previous = j > 0 ? patches[j-1] : string.Empty;
				next = j < patches.Length - 1 ? patches[j+1] : string.Empty;
				j++;
				if (previous == string.Empty) {
					checkPatchTriggers(-1 ,int.Parse(PatchesType[i][5].ToString()), int.Parse(next[5].ToString()));
				}
				else if (next == string.Empty) {
					checkPatchTriggers(int.Parse(previous[5].ToString()) ,int.Parse(PatchesType[i][5].ToString()), -1);
				}
				else {
					checkPatchTriggers(int.Parse(previous[5].ToString()) ,int.Parse(PatchesType[i][5].ToString()), int.Parse(next[5].ToString()));
				}
			}
        }
    }

    /// <summary>
    /// Turns off the right death trigger when current is at least previous, and the left one when
    /// current is above next. Example: heights 1, 2, 1 disable both; 2, 1, 3 disable neither.
    /// </summary>
    public void checkPatchTriggers(int prevHieght, int currentHieght, int nextHieght) {
        if (prevHieght != -1 && currentHieght >= prevHieght) {
			currentPatch.transform.FindChild("PlayerDeathTriggerRight").gameObject.SetActive(false);
        }
        if (nextHieght != -1 && currentHieght > nextHieght) {
			currentPatch.transform.FindChild("PlayerDeathTriggerLeft").gameObject.SetActive(false);
        }
    }

	public void ParseLevelType(string type){
		// Parsed before the "G1" check, so every code needs a digit at index 1; for "G1" it
		// becomes 9 to pick the gap spacing.
		int PatchType = int.Parse (type [1].ToString());

        if (type == "G1") {
            PatchType = 9;
        }

        if (type.Length >= 6) {
            // Prefab chosen by exact name match with the code; the anchor positions read below are
            // world positions taken after placement at the cursor.
            currentPatch = Instantiate(checkIfObjectExists(type, Patches), LevelSpawnPosition, Quaternion.identity) as GameObject;
			patchesList.Add(currentPatch);

            Transform enemiesParent = currentPatch.transform.FindChild("Enemies");
            Transform shieldsParent = currentPatch.transform.FindChild("PowerUp");

            if (enemiesParent) {
                for (int i = 0; i < enemiesParent.childCount; i++) {
                    EnemyPositions.Add(enemiesParent.GetChild(i).position);
                }
            }

            if (shieldsParent) {
                for (int i = 0; i < shieldsParent.childCount; i++) {
                    Shields.Add(shieldsParent.GetChild(i).gameObject);
                }
            }

            if (type.Contains("S")) {
                Vector3 startPositionOffset = currentPatch.transform.FindChild("StartPosition").position;
                GameObject player = GameObject.FindWithTag("Player");

                player.transform.position = startPositionOffset;
            }
        }

        LevelSpawnPosition.z += getNextPatchPoint(PatchType);
    }

    /// <summary>
    /// Example at level 3 (gap 5): codes starting L1, then G1, then L2 are placed at z 0, 105 and
    /// 110, and the cursor ends at 275.
    /// </summary>
    float getNextPatchPoint(int patchType) {
        switch (patchType) {
            case 1:
                return 105f;
            case 2:
                return 165f;
            case 9:
                return spaceBetweenPatches;
            default:
                return 120f;
        }
    }

	/// <summary>
	/// Linear search by name; with no match it logs and returns the last element rather than null,
	/// so an unknown code spawns the last prefab. Null comes back only for an empty array.
	/// </summary>
	public GameObject checkIfObjectExists(string name, GameObject[] arr){
		GameObject found = null;

		for (int i=0; i<arr.Length; i++) {
			found=arr[i];
            if (found.name.Equals(name)){
                return found;
            }
        }

		Debug.Log ("base not found");
        return found;
	}

    public void GenerateBakedShadows(GameObject obj, int type) {
        MeshRenderer[] meshes = null;

        switch (type) {
            case 1:
                meshes = SingletonForScripts<References>.Instance.BasePatch1;
                break;
            case 2:
                meshes = SingletonForScripts<References>.Instance.BasePatch2;
                break;
            case 3:
                meshes = SingletonForScripts<References>.Instance.BasePatch3;
                break;
            case 4:
                meshes = SingletonForScripts<References>.Instance.BasePatch4;
                break;
                
            case 5:
                meshes = SingletonForScripts<References>.Instance.BridgePatch;
                break;

            case 6:
                meshes = SingletonForScripts<References>.Instance.HieghtPatch1;
                break;
            case 7:
                meshes = SingletonForScripts<References>.Instance.HieghtPatch2;
                break;
            case 8:
                meshes = SingletonForScripts<References>.Instance.HieghtPatch3;
                break;
            default:
                return;
        }

        Transform shadow = obj.transform.FindChild("BakedObjects");
        for (int i = 0; i < meshes.Length; i++) {
            // BakedObjects needs at least as many children as the chosen list has renderers,
            // matched by index.
            shadow.transform.GetChild(i).gameObject.GetComponent<LightmapConnection>().AddRendererConnection(meshes[i]);
        }
    }

    int patchBatchIndex;
    int enemyBatchIndex;
    int nextEnemyAnchor;
    string[] EndlessPatchesTypes, EndlessEnemies;
    string nextPatch, previousPatch;
    int patchesCount = 15;

    /// <summary>
    /// Builds only the first patch batch and then the first enemy batch; later batches come from
    /// further calls, and each patch batch must precede its enemy batch so the anchors exist.
    /// </summary>
    void InitiateEndlessLevels() {
        SetSpaceBetweenPatches();
        patchBatchIndex = 0;
        EndlessPatchesTypes = CompleteAllLevels[Constants.selectedLevel].LevelPatchesType.Split(':');
        
        CreateEndlessLevels();
        
        nextEnemyAnchor = 0;
        enemyBatchIndex = 0;
        EndlessEnemies = CompleteAllLevels[Constants.selectedLevel].LevelHurdlesType.Split(':');

        CreateEndlessEnemies();
    }

    public void CreateEndlessLevels() {
        // Old patches are removed before the batch check, so a call after the last batch still
        // deletes up to 15 patches and builds nothing.
        DeletePatches();
        if (patchBatchIndex >= EndlessPatchesTypes.Length) {
            return;
        }
        
        string[] PatchesType = EndlessPatchesTypes[patchBatchIndex].Split(',');
        string[] patches = PatchesType.Where(val => val != "G1").ToArray();
        int j = 0;

        for (int i = 0; i < PatchesType.Length; i++) {
            ParseLevelType(PatchesType[i]);

            if (PatchesType[i].Length >= 6) {
                previousPatch = j > 0 ? patches[j - 1] : string.Empty;
                nextPatch = j < patches.Length - 1 ? patches[j + 1] : string.Empty;
                j++;
                // The first code of each batch acts as if preceded by a height-1 patch, so it
                // takes the height rule instead of the empty-neighbour branch.
                if (i == 0) {
                    previousPatch = "L3B3H1";
                }
                if (previousPatch == string.Empty) {
                    checkPatchTriggers(-1, int.Parse(PatchesType[i][5].ToString()), int.Parse(nextPatch[5].ToString()));
                }
                else if (nextPatch == string.Empty) {
                    checkPatchTriggers(int.Parse(previousPatch[5].ToString()), int.Parse(PatchesType[i][5].ToString()), -1);
                }
                else {
                    checkPatchTriggers(int.Parse(previousPatch[5].ToString()), int.Parse(PatchesType[i][5].ToString()), int.Parse(nextPatch[5].ToString()));
                }
            }
        }

        patchBatchIndex++;
        // At level 24 the gaps grow 8, 10, 12 across batches.
        spaceBetweenPatches += 2f;
    }

    public void DeletePatches() {
		if (patchesList == null) {
			return;
        }
        patchesCount = 15;
        GameObject obj;
        // Destroys up to 15 patches from the front of the list, oldest first; the budget restarts
        // at 15 on each call.
        for(int i = 0; i < patchesList.Count;) {
            if(patchesCount > 0) {
                obj = patchesList[i];
                patchesList.RemoveAt(i);
                Destroy(obj);
                patchesCount--;
            }
            else
                break;
        }
    }

    public void CreateEndlessEnemies() {
        if (enemyBatchIndex >= EndlessEnemies.Length) {
            return;
        }

        string[] HurdlesType = EndlessEnemies[enemyBatchIndex].Split(',');
        // j continues from nextEnemyAnchor, so batches use consecutive anchors. For example, four
        // codes in batch 0 use anchors 0-3 and set nextEnemyAnchor to 4.
        for (int i = 0, j = nextEnemyAnchor; i < HurdlesType.Length; i++, j++) {
            ParseHurdleType(HurdlesType[i]).transform.position = EnemyPositions[j];
            if (i == HurdlesType.Length - 1) {
                nextEnemyAnchor = j + 1;
            }
        }

        enemyBatchIndex++;
    }
}

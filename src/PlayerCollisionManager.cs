/*
 * Handles the player's physical contacts in a level and owns its lives, death, revive and
 * endless-mode score. OnTriggerEnter, OnTriggerStay and OnCollisionEnter sort contacts by tag into
 * checkpoints, enemy run-attacks, hurdle and trigger deaths, dragon kills, tutorial prompts, level
 * end and endless-level loading. Death hides the player, shows and detaches the ragdoll, points
 * the camera at it and spends one heart in Variables.CurrentHealthHearts. If hearts remain,
 * RevivePlayer runs two seconds later from revivePosition with a fresh ragdoll from the prefab;
 * otherwise the LevelManager is told the level failed. HitObject and revivePosition carry state
 * from the contact handlers into Death and RevivePlayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerCollisionManager : MonoBehaviour
{
    /// <summary>
    /// Set to 100 in Start and lowered only by DecreaseHealth; deaths and revives are decided by
    /// the heart count, not by this value.
    /// </summary>
    public int playerHealth;
    public GameObject HealthParent;
    /// <summary>
    /// Ragdoll shown at the death spot; RevivePlayer destroys it and replaces it with a new child
    /// built from playerRagdollPrefab.
    /// </summary>
    public GameObject playerRagdoll;
    public GameObject playerRagdollPrefab;
    /// <summary>
    /// Camera target while dead: the "CameraPos" child of the current ragdoll, so it must be looked
    /// up again whenever the ragdoll is replaced.
    /// </summary>
    private Transform DeathCameraPos;
    /// <summary>
    /// Last NPC whose detection trigger the player entered; killEnemy acts on it.
    /// </summary>
    public GameObject currentEnemyPlayer;
    public GameObject playerTrailEffect;
    public GameObject playerAttackEffect;
    public GameObject LevelEndEffect;
    public GameObject PlayerDustEffect;
    Queue enemiesQueue = new Queue();
    public float DeathForce = 20f;

    /// <summary>
    /// Endless-mode score, raised by AddPoints and AddAttackPoints.
    /// </summary>
    private int playerPoints;
    public Text playerPointsText;
    public GameObject pointsContainer;
    /// <summary>
    /// Position of the last RevivePosition trigger entered; it stays Vector3.zero until one is
    /// touched.
    /// </summary>
    private Vector3 revivePosition;
    private GameObject levelmanager;
    public delegate void OnDeath();
    /// <summary>
    /// Raised from Death only when the hurdle that killed the player sits under a MovingHurdle.
    /// </summary>
    public static event OnDeath onDeathTrigger;
    /// <summary>
    /// Last hurdle touched; Death and RevivePlayer read it to stop or reset its MovingHurdle, and
    /// RevivePlayer clears it.
    /// </summary>
    private GameObject HitObject;
    public Rigidbody ragdollRigidbody;

    void Awake()
    {
        GetComponent<Animator>().enabled = true;
    }

    void Start()
    {
        playerHealth = 100;
        SetDustEffectVal(false);
        levelmanager = GameObject.FindGameObjectWithTag ("LevelManager");
        // Level 24 is endless mode: the score panel is shown, the score starts at 0 and each
        // attack hit costs 1 health.
        if (Constants.selectedLevel == 24)
        {
            pointsContainer.SetActive(true);
            playerPoints = 0;
            playerPointsText.text = playerPoints.ToString();
            Variables.healthDecreaseValOnAttack = 1;
        }
        else if (Constants.selectedLevel < 24)
        {
            pointsContainer.SetActive(false);
        }
        // Starts every level with four hearts and every heart icon shown.
        ResetHealth ();
        // DeathCameraPos is looked up under the ragdoll object; RevivePlayer looks it up again
        // under the ragdoll it builds.
        DeathCameraPos = playerRagdoll.transform.FindChild("CameraPos");

    }

    /// <summary>
    /// At a 0.1 s repeat this adds about 10 points a second.
    /// </summary>
    void AddPoints()
    {
        playerPoints++;
        playerPointsText.text = playerPoints.ToString();
    }

    public void StopPointsInEndlessMode()
    {
        // CancelInvoke removes every pending AddPoints repeat, so scoring stops however many times
        // it was resumed.
        CancelInvoke("AddPoints");
    }

    public void ResumePointsInEndlessMode()
    {
        // Each call adds its own repeating schedule that starts after 0.1 s.
        InvokeRepeating("AddPoints",0.1f,0.1f);
    }

    public void AddAttackPoints()
    {
        if (Constants.selectedLevel == 24)
        {
            // The text is not refreshed here; the +10 shows up in the score on the next AddPoints
            // tick.
            playerPoints += 10;
            SingletonForScripts<References>.Instance.pointCounter.GetComponent<Text>().text = "+10";
            SingletonForScripts<References>.Instance.pointCounter.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
		// Only the first matching tag or name in this chain is handled; the LoadPatchesTrigger
		// check below is a separate if and runs after it.
		if (collider.gameObject.CompareTag ("RevivePosition")) {
			revivePosition = collider.gameObject.transform.position;
		} else if (collider.gameObject.CompareTag ("NPCPlayerDetectionTrigger")) {
			// The detection trigger is a child of the NPC, so the parent is the enemy that is told
			// to attack and remembered.
			collider.gameObject.transform.parent.gameObject.GetComponent<Animator> ().SetTrigger ("Attack");
			currentEnemyPlayer = collider.gameObject.transform.parent.gameObject;
			enemiesQueue.Enqueue(currentEnemyPlayer);
			// The run-attack pose and trail are used only when speed-up is off; OnTriggerExit
			// turns them off again.
			if (!GetComponent<ThirdPersonUserControl> ().IsSpeedUpEnabled ()) {
				GetComponent<Animator>().SetBool("RunAttack",true);
				playerTrailEffect.SetActive(true);	
			}
		} else if (collider.gameObject.CompareTag ("Hurdles")) {
			// Random.Range with ints excludes the upper bound, so the index always falls within
			// HitEffectsName.
			int randomIndex= UnityEngine.Random.Range(0,Constants.HitEffectsName.Length);
			
			string effectPath = "Effects/HitEffects" + Constants.HitEffectsName[randomIndex];
			Instantiate(Resources.Load(effectPath), transform.position+new Vector3(0f,2f,0f),Quaternion.identity);
			SingeltonBase<SoundManager>.Instance.PlaySound (GameManager.SoundState.PLAYERDEATHSOUND);
			HitObject = collider.gameObject;
			// Hurdles parented under an object whose name contains "Animals" are stopped and sent
			// their hit animation.
			if (HitObject.transform.parent && HitObject.transform.parent.name.Contains ("Animals")) {			
				StartCoroutine (setAnimalsAnimator (2f));
			}

			Debug.Log ("Hurdle Death");
			Death ();
		} else if (collider.gameObject.CompareTag ("Ragdoll")) {
			// While sped up, the enemy's ragdoll is shown, detached and thrown with an impulse of
			// forward × 250 plus up × 10, and the enemy itself is hidden; otherwise the player
			// loses health instead.
			if (GetComponent<ThirdPersonUserControl> ().IsSpeedUpEnabled ()) {
				collider.gameObject.GetComponent<Ragdoll> ().RagdollObj.SetActive (true);
				collider.gameObject.GetComponent<Ragdoll> ().RagdollObj.transform.parent = null;
				collider.gameObject.GetComponent<Ragdoll> ().RagdollObj.GetComponentInChildren<Rigidbody> ().AddForce (transform.forward * 250f + transform.up * 10f, ForceMode.Impulse);
				collider.gameObject.SetActive (false);
			} else {
				DecreaseHealth (Variables.healthDecreaseValOnAttack);
			}
		} else if (collider.gameObject.CompareTag ("PlayerDetectionCollider")) {
			collider.gameObject.transform.parent.GetComponentInChildren<DragonController> ().StartDragonBehavior ();
		} else if (collider.gameObject.CompareTag ("TutorialJump")) {
			if (!UserPrefs.isTutorialFinished && FindObjectOfType<TutorialController> ()) {
				FindObjectOfType<TutorialController> ().StartJumpTutorial ();
			
			}
		} else if (collider.gameObject.CompareTag ("TutorialSpeedUp")) {
			if (!UserPrefs.isTutorialFinished) {
				FindObjectOfType<TutorialController> ().StartSpeedUpTutorial ();
			}
		} else if (collider.gameObject.CompareTag ("TutorialLongJump")) {
			if (!UserPrefs.isTutorialFinished && FindObjectOfType<TutorialController> ()) {
				FindObjectOfType<TutorialController> ().StartLongJumpTutorial ();
				// Reaching the long-jump prompt marks the tutorial finished and saves it, so every
				// tutorial branch that checks isTutorialFinished does nothing from then on.
				UserPrefs.isTutorialFinished = true;
				UserPrefs.Save ();
			}
		} else if (collider.gameObject.CompareTag ("TutorialDoubleJump")) {
			if (!UserPrefs.isTutorialFinished && FindObjectOfType<TutorialController> ()) {
				FindObjectOfType<TutorialController> ().StartDoubleJumpTutorial ();
			}
		} else if (collider.gameObject.CompareTag ("DisableJump")) {
			if (!UserPrefs.isTutorialFinished && FindObjectOfType<TutorialController> ()) {
				SingletonForScripts<References>.Instance.DisableControls (0);
			}
		} else if (collider.gameObject.CompareTag ("SkidTutorial")) {
			if (!UserPrefs.isTutorialFinished && FindObjectOfType<TutorialController> ()) {
				FindObjectOfType<TutorialController> ().StartSkidTutorial ();
			}
		} else if (collider.gameObject.CompareTag ("EnableJump")) {
			SingletonForScripts<References>.Instance.EnableControls (0);
		} else if (collider.gameObject.name == "TutorialDoubleJump1") {
			if (!UserPrefs.isTutorialFinished) {
				FindObjectOfType<TutorialController> ().StartJumpTutorial ();
			}
		} else if (collider.gameObject.name == "TutorialDoubleJump2") {
			UserPrefs.Save ();
		} else if (collider.gameObject.CompareTag ("LevelEndTrigger")) {
            // Controls are taken away and the velocity is cleared before LevelEnd slows the player
            // to a stop.
            SingletonForScripts<References>.Instance.SetControls(false);
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f,0f,0f);         
            StartCoroutine(LevelEnd());
		} else if (collider.gameObject.CompareTag ("PlayerDeathTrigger")) {
			Debug.Log ("player Death Trigger Death");
			Death ();

		} else if (collider.gameObject.CompareTag ("Shield")) {
			GetComponent<ThirdPersonUserControl> ().SetShieldOn ();
		}
		// The main-menu player object never loads patches.
		if (collider.gameObject.CompareTag ("LoadPatchesTrigger") && gameObject.name!="WonderWomanPlayerMainMenu" ) 
		{
			// Levels below 24 are not endless, so nothing is loaded; return is safe because this
			// is the last step.
			if (Constants.selectedLevel < 24) {			
				return;			
			}
			if (levelmanager) 
			{
				levelmanager.GetComponent<LevelManager> ().CreateEndlessLevels ();
				levelmanager.GetComponent<LevelManager> ().CreateEndlessEnemies ();
			}        
		}        
    }
	/// <summary>
	/// Stops the hit animal's MovingHurdle and plays its Hit animation; the wait argument is not
	/// read.
	/// </summary>
	IEnumerator setAnimalsAnimator(float wait){
		if (HitObject) {
			HitObject.GetComponentInParent<MovingHurdle> ().isMoving = false;
			HitObject.GetComponent<Animator> ().SetBool ("Run", false);
			HitObject.GetComponent<Animator> ().SetTrigger ("Hit");
			yield return new WaitForSeconds (0.001f);

		} else {
			yield return null;
		}


	}

    void OnTriggerStay(Collider collider)
    {
        // While the player stays on a bridge with speed-up active, speed-up is cancelled together
        // with all of the controller's pending invokes, and the player is marked grounded.
        if (collider.gameObject.CompareTag ("Bridge") && GetComponent<ThirdPersonUserControl> ().IsSpeedUpEnabled ()) {
			GetComponent<ThirdPersonUserControl> ().ResetSpeedUp ();
			GetComponent<ThirdPersonUserControl> ().CancelInvoke ();
			GetComponent<ThirdPersonCharacter> ().m_IsGrounded = true;

		}


		// OnTriggerStay fires every physics step, so the DragonDead check lets a dragon be killed
		// only once. The kill adds a body of mass 10, knocks it back with an impulse, turns its
		// collider solid and destroys it after 3 s.
		if (collider.gameObject.CompareTag("DragonCollider") && 
			gameObject.GetComponent<ThirdPersonUserControl>().IsSpeedUpEnabled() &&
		    !collider.gameObject.GetComponentInChildren<Animator> ().GetBool ("DragonDead")) {
	        Debug.Log ("Destroy Dragon IN");
			collider.gameObject.AddComponent<Rigidbody>();
			collider.gameObject.GetComponent<Rigidbody> ().mass = 10f;
			collider.gameObject.GetComponent<Rigidbody>().AddForce((collider.gameObject.transform.forward * -150) + (Vector3.up * -10) + (Vector3.right*30) ,ForceMode.Impulse);
			collider.gameObject.GetComponent<BoxCollider> ().isTrigger = false;
			collider.gameObject.GetComponentInChildren<Animator> ().SetBool ("DragonDead", true);
			SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.DRAGONDEATHSOUND);
			collider.gameObject.GetComponentInChildren<DragonController> ().StopDragonBehavior ();
			StartCoroutine (DestroyDragon (collider.gameObject, 3f));
		}
    }


	/// <summary>
	/// Lowers the player's drag by 1 every 0.1 s, 20 times, so the drag drops by 20 over about 2 s.
	/// </summary>
	IEnumerator dragControl(){
		for (int i = 0; i < 20; i++) {
			yield return new WaitForSeconds (0.1f);
			GetComponent<Rigidbody> ().drag -= 1.0f;
		}
	}

    void OnTriggerExit(Collider collider)
    {
        // When the player leaves a dragon's range, the dragon stops; a living one is destroyed
        // after 3 s, while a dead one is already scheduled for destruction by OnTriggerStay.
        if (collider.gameObject.CompareTag ("PlayerDetectionCollider")) {
            collider.transform.parent.gameObject.GetComponentInChildren<DragonController> ().StopDragonBehavior ();
            if (!collider.transform.parent.gameObject.GetComponentInChildren<Animator> ().GetBool ("DragonDead")) {
                StartCoroutine (DestroyDragon (collider.transform.parent.gameObject, 3f));
            }
        } else if (collider.gameObject.CompareTag ("NPCPlayerDetectionTrigger")) {
            GetComponent<Animator> ().SetBool ("RunAttack", false);
            playerTrailEffect.SetActive (false);
        }
			
    }

    /// <summary>
    /// Waits for landing, slows the player, then stops all movement, reports level completion and
    /// moves the camera to the end effect.
    /// </summary>
    public IEnumerator LevelEnd()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.runSoundSource.Stop();
        }
        int i = 0;
        // Checks at most 50 times, 0.2 s apart, so it waits up to about 10 s for landing before
        // going on anyway.
        while (i < 50)
        {
            if (GetComponent<ThirdPersonCharacter>().m_IsGrounded)
            {
                break;
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
            }
            i++;
        }        
			
        // Movement and animation slow to two thirds, for example an animator speed of 1 becomes
        // about 0.67; the speed is set back to 1 after the pause.
        GetComponent<ThirdPersonCharacter>().moveSpeed /= 1.5f;
		GetComponent<Animator>().speed /= 1.5f;
		Debug.Log("Ani speed: " + GetComponent<Animator>().speed);
        yield return new WaitForSeconds(1f);

        GetComponent<Animator>().SetBool("Idle", true);
        SetDustEffectVal(false);
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        gameObject.GetComponent<ThirdPersonCharacter>().enabled = false;
        gameObject.GetComponent<ThirdPersonUserControl>().enabled = false;
        SetDustEffectVal(false);
        GetComponent<Animator>().SetBool("Idle", true);
        gameObject.GetComponent<Animator>().SetBool("LevelEnd", true);
        GetComponent<Animator>().speed = 1f;
        FindObjectOfType<LevelManager>().CheckLevelComplete();
        LevelEndEffect.SetActive(true);
        SingletonForScripts<References>.Instance.cameraFollow.enabled = false;
        transform.eulerAngles = new Vector3(0f, 90f, 0f);
        // Camera follow is off by now, so the camera tweens for 3 s to the end effect's first
        // child and turns to face y = 180.
        iTween.MoveTo(Camera.main.gameObject, LevelEndEffect.transform.GetChild(0).position, 3);
        iTween.RotateTo(Camera.main.gameObject, new Vector3(0, 180f, 0f), 3);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("PlayerDeathCollider"))
        {
            Debug.Log("oncollision Enter Death");
            // Death runs first so the ragdoll is already active and detached when the impulse of
            // 100 along +z is applied.
            Death();
			playerRagdoll.GetComponentInChildren<Rigidbody> ().AddForce(new Vector3(0,0,100f),ForceMode.Impulse);
        }

    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Bridge"))
        {
            // Leaving a bridge turns off the camera wobble.
            Camera.main.GetComponent<CameraWobbleEffect>().enabled = false;
        }
    }

    /// <summary>
    /// Destroys every object in the list after the given delay.
    /// </summary>
    IEnumerator DestroyRocks(List<GameObject> list, float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0; i < list.Count; i++)
        {
            Destroy(list[i]);
        }
    }

    bool isHealthAvailable()
    {
        return Variables.CurrentHealthHearts > 0;
    }

	public void ResetHealth()
	{
        // Each child of HealthParent is a heart slot, and its first child is the icon that is
        // shown or hidden.
        Variables.CurrentHealthHearts = 4;
		for (int i = 0; i < HealthParent.transform.childCount; i++) {
			HealthParent.transform.GetChild (i).GetChild (0).gameObject.SetActive (true);
		}
			
	}

    void ReduceHealth()
    {
        // Removes one heart and hides the first icon still shown, scanning from slot 0. From 4
        // hearts the first death leaves 3 and hides slot 0, and the next death hides slot 1. At 0
        // hearts nothing changes.
        if (Variables.CurrentHealthHearts>=1)
        {
            Variables.CurrentHealthHearts -= 1;
            for (int i = 0; i < HealthParent.transform.childCount; i++)
            {
                if (HealthParent.transform.GetChild(i).GetChild(0).gameObject.activeSelf)
                {
                    HealthParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    void DecreaseHealth(int life)
    {
        // There is no lower limit here, so health can go below zero.
        playerHealth -= life;
		Debug.Log ("Health: " + playerHealth);
    }

    /// <summary>
    /// Order matters: effects stop, the ragdoll replaces the player, the camera follows it, the
    /// player is deactivated, and only then is a heart spent and the revive or fail chosen.
    /// </summary>
    void Death()
	{
		SingeltonBase<SoundManager>.Instance.PlaySound (GameManager.SoundState.PLAYERDEATHSOUND);
		if (UserPrefs.isSound) {
			SingeltonBase<SoundManager>.Instance.runSoundSource.Stop ();
		}
		if ((HitObject) && HitObject.transform.parent && (HitObject.transform.GetComponentInParent<MovingHurdle>())) {
			onDeathTrigger.Invoke ();
		}
		SetDustEffectVal (false);
		if (Constants.selectedLevel == 24)
        {
            StopPointsInEndlessMode();
        }
        playerRagdoll.transform.position = transform.position;
        playerRagdoll.SetActive(true);
		// The ragdoll is a child of the player after a revive, so it is detached to stay visible
		// once the player is deactivated.
		playerRagdoll.transform.parent = null;
        SingletonForScripts<References>.Instance.cameraFollow.target = DeathCameraPos;
        gameObject.SetActive(false);
        ReduceHealth();

        // With four hearts, the fourth death leaves 0 and fails the level instead of reviving.
        if (isHealthAvailable())
        {
            transform.position = revivePosition;
            Invoke("RevivePlayer", 2f);
        }
        else
        {
            FindObjectOfType<LevelManager>().CheckLevelFail();
        }
    }

    void PlayEnemyDeathSound(GameObject enemy)
    {
        // The death sound is chosen by a substring of the enemy's name, with a third sound for any
        // other name.
        if (enemy.name.Contains("AmazonBezerker") || enemy.name.Contains("Kassandra") || enemy.name.Contains("Villma"))
        {
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.ENEMYDEATHSOUND);
        }
        else if (enemy.name.Contains("orc") || enemy.name.Contains("goblin") || enemy.name.Contains("cyclop_soldier"))
        {
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.ENEMYDEATHSOUND1);
        }
        else 
        {
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.ENEMYDEATHSOUND2);
        }
    }

    public void StopRunAttack()
    {
        playerTrailEffect.SetActive(false);
    }

    public void killEnemy()
    {
        playerTrailEffect.SetActive(false);
        if (currentEnemyPlayer)
        {
            PlayEnemyDeathSound(currentEnemyPlayer);
            // The enemy's NpcAttacker builds its ragdoll, and the player's transform is passed to
            // it.
            currentEnemyPlayer.GetComponent<NpcAttacker>().InstantiateRagdoll(transform);
        }
    }

    public void PlayerRun()
    {
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.PLAYERRUNSOUND);
    }

    public void WinEffect()
    {
    }

    /// <summary>
    /// Destroys the dragon after the delay; both OnTriggerStay and OnTriggerExit use 3 s.
    /// </summary>
    IEnumerator DestroyDragon(GameObject dragon, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Destroy(dragon);
    }

    /// <summary>
    /// Adds a Rigidbody only when the object has none.
    /// </summary>
    void AddRigidbody(GameObject obj)
    {
        if (!obj.GetComponent<Rigidbody>())
        {
            obj.AddComponent<Rigidbody>();
        }
    }

    public void RevivePlayer()
    {
        // Health goes back to 100 only when it is exactly 0; other values, including negative
        // ones, are kept.
        if (playerHealth == 0)
        {
            playerHealth = 100;
        }
        Variables.CanUseControls = false;
        Variables.canPlayerMove = false;
        // Both level flags are cleared so the LevelManager treats the level as in progress again.
        FindObjectOfType<LevelManager>().isLevelFailed = false;
        FindObjectOfType<LevelManager>().isLevelComplete = false;
        GetComponent<Animator>().SetBool("Idle", false);
        transform.position = revivePosition;
        // The detached ragdoll from the death is destroyed, and a fresh hidden one is made a child
        // of the player with its local position, rotation and scale reset, ready for the next
        // death.
        Destroy(playerRagdoll);
        playerRagdoll = Instantiate(playerRagdollPrefab, transform.position, Quaternion.identity) as GameObject;
        playerRagdoll.transform.SetParent(transform);
        playerRagdoll.transform.localPosition = Vector3.zero;
        playerRagdoll.transform.localScale = Vector3.one;
        playerRagdoll.transform.localEulerAngles = Vector3.zero;
        playerRagdoll.SetActive(false);
        // The camera target must come from the new ragdoll, because the old one was just
        // destroyed.
        DeathCameraPos = playerRagdoll.transform.FindChild("CameraPos");
        gameObject.SetActive(true);
        transform.position = revivePosition;
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
        GetComponent<Animator>().ResetTrigger("Run");
        // The camera follows the player's "CameraPoint" again at distance -6, and the HUD and its
        // counter start again.
        SingletonForScripts<References>.Instance.cameraFollow.target = gameObject.transform.FindChild("CameraPoint");
        SingletonForScripts<References>.Instance.cameraFollow.distance = -6f;
        SingletonForScripts<References>.Instance.hud.SetActive(true);
        transform.position = revivePosition;
        FindObjectOfType<Hud>().StartCounter();
        // A MovingHurdle that killed the player is put back at its start position, and HitObject
        // is cleared so a later death does not act on it.
        if ((HitObject) && HitObject.transform.parent && HitObject.GetComponentInParent<MovingHurdle>()) {
			HitObject.GetComponentInParent<MovingHurdle> ().ResetPosition ();
		}
		HitObject = null;
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
    }

    public void OnSkidStart()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.runSoundSource.Stop();
        }
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.SKID);

        // While skidding, the capsule collapses to zero height with its centre at y 0.23 so the
        // player fits under obstacles; OnSkidEnd restores height 1.63 and centre y 0.8 and keeps x
        // and z.
        GetComponent<CapsuleCollider>().height = 0f;
        GetComponent<CapsuleCollider>().center = new Vector3(GetComponent<CapsuleCollider>().center.x, 0.23f, GetComponent<CapsuleCollider>().center.z);
        SetDustEffectVal(false);
    }

    public void OnSkidEnd()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.runSoundSource.Play();
        }
        GetComponent<CapsuleCollider>().height = 1.63f;
        GetComponent<CapsuleCollider>().center = new Vector3(GetComponent<CapsuleCollider>().center.x, 0.8f, GetComponent<CapsuleCollider>().center.z);
        SetDustEffectVal(true);
    }

    /// <summary>
    /// Play is called only when the effect is switched on; switching it off only deactivates it.
    /// </summary>
    public void SetDustEffectVal(bool val)
    {
        PlayerDustEffect.SetActive(val);
        if(val)
        {
            PlayerDustEffect.GetComponent<ParticleSystem>().Play();
        }
    }
}

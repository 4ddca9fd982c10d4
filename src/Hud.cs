/*
 * Freezes the player at the start of a run and releases them after a timed countdown. Start blocks
 * the control, slide, jump and movement flags, calls SetControls(false) and stops the run sound.
 * The Go coroutine then shows each Counter object for one second, with its sound. After the
 * countdown it restores the flags, animator state, run sound and controls. ChangeMoveSpeeed
 * separately adjusts the character's speed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.SceneManagement;

public class Hud : MonoBehaviour
{

    /// <summary>
    /// Shown in array order, one per second. An empty array skips the wait and unlocks play at
    /// once.
    /// </summary>
    public GameObject[] Counter;


    private void Start()
    {
        StartCounter();
    }

    public void StartCounter()
    {
        Variables.CanUseControls = false;
        Variables.CanUseSlide = false;
        Variables.CanUseJump = false;

        SingletonForScripts<References>.Instance.SetControls(false);

        Variables.canPlayerMove = false;

        SingeltonBase<SoundManager>.Instance.runSoundSource.Stop();

        StartCoroutine(Go());
    }

    public IEnumerator Go()
    {
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.runSoundSource.Stop();
        }

        // Run is set and then reset here, so no trigger is pending during the countdown. It is set
        // again once the loop ends.
        SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("Run");
        SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetBool("Idle", true);
        SingletonForScripts<References>.Instance.player.GetComponent<Animator>().ResetTrigger("Run"); 
        SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetBool("Idle", false);


        // With three entries the countdown lasts about three seconds. The index is passed to
        // playCounterSound.
        for (int i = 0; i < Counter.Length; i++)
        {
            Counter[i].SetActive(true);
            SingeltonBase<SoundManager>.Instance.playCounterSound(i);
            yield return new WaitForSeconds(1.0f);
            Counter[i].SetActive(false);
        }

        SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("Run");

        SingletonForScripts<References>.Instance.collisionManager.SetDustEffectVal(true);

        Variables.CanUseSlide = true;
        Variables.CanUseJump = true;

        if (Constants.selectedLevel == 24)
        {
            SingletonForScripts<References>.Instance.collisionManager.ResumePointsInEndlessMode();
        }
       
        Variables.CanUseControls = true;
        Variables.canPlayerMove = true;
        SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetBool("OnGround", true);
        

        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.runSoundSource.Play();
        }

        // At level 1 with the tutorial unfinished, neither branch runs, so controls stay off from
        // StartCounter.
        if (UserPrefs.isTutorialFinished || Constants.selectedLevel > 1)
        {
            SingletonForScripts<References>.Instance.SetControls(true);
        }
        else if (Constants.selectedLevel.Equals(0))
        {
            SingletonForScripts<References>.Instance.SetControls(false);
        }

        yield return null;
    }

    public void ChangeMoveSpeeed(int i)
    {
        if (FindObjectOfType<ThirdPersonCharacter>())
        {
            // Each unit of i adds 0.05, so i = -2 lowers moveSpeed by 0.1.
            FindObjectOfType<ThirdPersonCharacter>().moveSpeed += 0.05f * i;
        }
    }
}

/*
 * Drives the first-level tutorial prompts. Start shows both control buttons and then disables this
 * object when the tutorial is finished or the player is past level 1. The public Start*Tutorial
 * methods each show a prompt text and reveal the control it teaches through References.Instance.
 * Four of the five also freeze the game with Time.timeScale = 0, and ThirdPersonUserControl
 * restores the time scale and hides the text once the player uses that control. EndTutorial hides
 * or shows a prompt, either at once or after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;

public class TutorialController : MonoBehaviour
{


    public bool isJump_Tut_Finished=false;
    public bool is_DoubleJump_Tut_Finished = false;
    public bool is_LongJump_TuT_Finished = false;
    /// <summary>
    /// Set to true by ThirdPersonUserControl.StartSlide on the first slide in level 1, so the skid
    /// prompt is dismissed only once.
    /// </summary>
    public bool is_Skid_TutFinished = false;
   private GameObject jumpTutorial;
    public GameObject jumpButton;
    public GameObject jumpTutorialText;
    private GameObject speedUpTutorial;
    public GameObject speedUpButton;
    public GameObject speedUpText;
    private GameObject longJumpTutorial;
    public GameObject longJumpText;
    private GameObject doubleJumpTutorial;
    private GameObject doubleJumpTutorial1;
    private GameObject doubleJumpTutorial2;
    public GameObject doubleJumpText;
    public GameObject SkidText;
    public GameObject popup;


    void Start()
    {
        References.Instance.CheckIfTutObjExists();
        if (UserPrefs.isTutorialFinished || UserPrefs.currentLevel > 1)
        {
            References.Instance.ControlButtons[0].gameObject.SetActive(true);
            References.Instance.ControlButtons[1].gameObject.SetActive(true);
            gameObject.SetActive(false);
        }

    }
    void Update()
    {
    }
    /// <summary>
    /// Takes the first child under the object tagged TutorialJumpBase and the first under the
    /// object named TutorialSpeedUpParent, activates them, and hides the jump and speed-up buttons.
    /// </summary>
    void Tutorial1()
    {
        if (GameObject.FindGameObjectWithTag("TutorialJumpBase").transform.GetChild(0).gameObject)
        {
            jumpTutorial = GameObject.FindGameObjectWithTag("TutorialJumpBase").transform.GetChild(0).gameObject;
        }

        if (GameObject.Find("TutorialSpeedUpParent").transform.GetChild(0).gameObject)
        {
            speedUpTutorial = GameObject.Find("TutorialSpeedUpParent").transform.GetChild(0).gameObject;
        }

        jumpTutorial.SetActive(true);
        speedUpTutorial.SetActive(true);
        jumpButton.SetActive(false);
        speedUpButton.SetActive(false);
    }
    /// <summary>
    /// Activates child 0 of TutorialLongJumpParent and children 0, 1 and 2 of
    /// TutorialDoubleJumpParent.
    /// </summary>
    void Tutorial2()
    {
        if (GameObject.Find("TutorialLongJumpParent").transform.GetChild(0).gameObject)
        {
            longJumpTutorial = GameObject.Find("TutorialLongJumpParent").transform.GetChild(0).gameObject;
        }

        if (GameObject.Find("TutorialDoubleJumpParent").transform.GetChild(0).gameObject)
        {
            doubleJumpTutorial = GameObject.Find("TutorialDoubleJumpParent").transform.GetChild(0).gameObject;
        }

        if (GameObject.Find("TutorialDoubleJumpParent").transform.GetChild(1).gameObject)
        {
            doubleJumpTutorial1 = GameObject.Find("TutorialDoubleJumpParent").transform.GetChild(1).gameObject;
        }

        if (GameObject.Find("TutorialDoubleJumpParent").transform.GetChild(2).gameObject)
        {
            doubleJumpTutorial2 = GameObject.Find("TutorialDoubleJumpParent").transform.GetChild(2).gameObject;
        }
        longJumpTutorial.SetActive(true);
        doubleJumpTutorial.SetActive(true);
        doubleJumpTutorial1.SetActive(true);
        doubleJumpTutorial2.SetActive(true);

    }

    void EnablePopup()
    {
        popup.SetActive(true);
    }
    void DisablePopup()
    {
        popup.SetActive(false);
    }
    /// <summary>
    /// The game stays paused until a jump press; ThirdPersonUserControl.JumpControl sets timeScale
    /// back to 1 and hides jumpTutorialText.
    /// </summary>
    public void StartJumpTutorial()
    {
        Time.timeScale = 0;
        jumpTutorialText.SetActive(true);
        References.Instance.ControlButtons[0].gameObject.SetActive(true);
    }

    /// <summary>
    /// Resumed by ThirdPersonUserControl.StartSpeedAttack, which sets timeScale to 1 and hides
    /// speedUpText.
    /// </summary>
    public void StartSpeedUpTutorial()
    {
        Time.timeScale = 0;
        speedUpText.SetActive(true);
        References.Instance.speedUpButton.SetActive(true);
    }

    /// <summary>
    /// Does not pause. It raises jump power to 9 and hides the text after 4 seconds of scaled game
    /// time.
    /// </summary>
    public void StartLongJumpTutorial()
    {
        longJumpText.SetActive(true);
        References.Instance.ControlButtons[0].gameObject.SetActive(true);
        References.Instance.player.GetComponent<ThirdPersonCharacter>().ChangeJumpPower(9);
        StartCoroutine(EndTutorial(longJumpText,false,4));
    }

    /// <summary>
    /// Lowers jump power to 6 and pauses; the next jump press resumes play and hides
    /// doubleJumpText.
    /// </summary>
    public void StartDoubleJumpTutorial()
    {
        References.Instance.ControlButtons[0].gameObject.SetActive(true);
        Time.timeScale = 0;
        doubleJumpText.SetActive(true);
        References.Instance.player.GetComponent<ThirdPersonCharacter>().ChangeJumpPower(6);
    }

    /// <summary>
    /// Resumed by ThirdPersonUserControl.StartSlide, which sets timeScale to 1, marks the skid flag
    /// and hides SkidText.
    /// </summary>
    public void StartSkidTutorial()
    {
        Time.timeScale = 0;
        SkidText.SetActive(true);
        References.Instance.ControlButtons[1].gameObject.SetActive(true);

    }

    /// <summary>
    /// Overload chosen by its three arguments; it must be run with StartCoroutine, and after the
    /// wait it calls the two-argument EndTutorial.
    /// </summary>
    IEnumerator EndTutorial(GameObject TutText, bool val, float wait)
    {
        yield return new WaitForSeconds(wait);
        EndTutorial(TutText,val);
    }
    public void EndTutorial(GameObject TutText,bool val)
    {
        // Only the jump prompt also hides the jump button (ControlButtons[0]) when it ends.
        if (TutText.Equals(jumpTutorialText))
        {
            References.Instance.ControlButtons[0].gameObject.SetActive(false);
        }
        TutText.SetActive(val);
    }
}

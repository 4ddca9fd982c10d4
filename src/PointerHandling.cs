/*
 * Splits a touch on a control button into a tap or a long press. Pointer down finds which control
 * button is under the pointer. A "skid" button fires onClick at once. Any other button schedules
 * OnLongPress after holdTime seconds. Pointer up cancels that schedule and, if the long press
 * never fired, ends the jump tutorial, sets normal jump power and fires onClick. The held flag
 * carries the outcome from the timer to the release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityStandardAssets.Characters.ThirdPerson;


public class PointerHandling : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// Reset on each press and set by a long press; pointer up reads it to avoid also firing a tap.
    /// </summary>
    private bool held = false;

    [Tooltip("How long must pointer be down on this object to trigger a long press")]
    [SerializeField]
    private float holdTime = 5f;

    public UnityEvent onClick = new UnityEvent();

    public UnityEvent onLongPress = new UnityEvent();
    public GameObject player;

    private string pressedButtonName;
    private Vector2 insidePoints;

    public void OnPointerDown(PointerEventData eventData)
    {

        // An empty string means no control button was hit, which takes the non-skid path below.
        pressedButtonName = ExclusionOfUIButtons(eventData.position);
        // Compared in lower case, so "SkidBtn" and "skid" both match.
        if (!pressedButtonName.ToLower().Contains("skid"))
        {
            held = false;
            // Invoke runs on scaled time, so a paused timeScale delays the long press.
            Invoke("OnLongPress", holdTime);
        }
        else
        {
            onClick.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Uses the name stored on pointer down, so release follows the same branch as the press.
        if (!pressedButtonName.ToLower().Contains("skid"))
        {
            CancelInvoke("OnLongPress");
            // Only true if OnLongPress fired before release, so a long press never also counts as
            // a tap.
            if (!held)
            {
                if (!UserPrefs.isTutorialFinished)
                {


                    if (Constants.selectedLevel == 0)
                    {

                        // Both branches end the tutorial with the jump text; only the first also
                        // marks the jump step finished.
                        if (!SingletonForScripts<References>.Instance.TutorialObj.isJump_Tut_Finished || !SingletonForScripts<References>.Instance.TutorialObj.is_DoubleJump_Tut_Finished)
                        {


                            if (!SingletonForScripts<References>.Instance.TutorialObj.isJump_Tut_Finished)
                            {
                                SingletonForScripts<References>.Instance.TutorialObj.isJump_Tut_Finished = true;
                                SingletonForScripts<References>.Instance.TutorialObj.EndTutorial(SingletonForScripts<References>.Instance.TutorialObj.jumpTutorialText.gameObject, false);

                            }
                            else
                            {
                                SingletonForScripts<References>.Instance.TutorialObj.EndTutorial(SingletonForScripts<References>.Instance.TutorialObj.jumpTutorialText.gameObject, false);

                            }

                        }
                    }
                }

                if (GameObject.FindWithTag("Player") != null)
                {
                    ThirdPersonCharacter thirdPersonCharacter = GameObject.FindWithTag("Player").GetComponent<ThirdPersonCharacter>();
                    // Resets to normal jump power, undoing any LongJumpPower set by an earlier
                    // long press.
                    thirdPersonCharacter.ChangeJumpPower(SingletonForScripts<References>.Instance.player.GetComponent<ThirdPersonUserControl>().JumpPower);
                }

                onClick.Invoke();
            }
            // Runs whether or not this was a tap, so the button handler always returns to its up
            // state.
            GetComponent<UnityStandardAssets.CrossPlatformInput.ButtonHandler>().SetUpState();
        }
        else
        {
            GetComponent<UnityStandardAssets.CrossPlatformInput.ButtonHandler>().SetUpState();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    void OnLongPress()
    {
        // Level 1 ends the long-jump tutorial without checking TutorialObj; other levels do so
        // only when TutorialObj exists.
        if (Constants.selectedLevel == 1)
        {

            SingletonForScripts<References>.Instance.TutorialObj.EndTutorial(SingletonForScripts<References>.Instance.TutorialObj.longJumpText.gameObject, false);
        }
        else if (SingletonForScripts<References>.Instance.TutorialObj)
            SingletonForScripts<References>.Instance.TutorialObj.EndTutorial(SingletonForScripts<References>.Instance.TutorialObj.longJumpText.gameObject, false);
        held = true;
        if (GameObject.FindWithTag("Player") != null)
        {

            ThirdPersonCharacter thirdPersonCharacter = GameObject.FindWithTag("Player").GetComponent<ThirdPersonCharacter>();
            thirdPersonCharacter.ChangeJumpPower(SingletonForScripts<References>.Instance.player.GetComponent<ThirdPersonUserControl>().LongJumpPower);
        }
        onLongPress.Invoke();

    }

    /// <summary>
    /// Does the same as OnLongPress minus the tutorial step, but waits on real time and so ignores
    /// timeScale.
    /// </summary>
    IEnumerator LongPress()
    {
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(holdTime));
        held = true;
        if (GameObject.FindWithTag("Player") != null)
        {

            ThirdPersonCharacter thirdPersonCharacter = GameObject.FindWithTag("Player").GetComponent<ThirdPersonCharacter>();
            thirdPersonCharacter.ChangeJumpPower(SingletonForScripts<References>.Instance.player.GetComponent<ThirdPersonUserControl>().LongJumpPower);
        }
        onLongPress.Invoke();

    }


    /// <summary>
    /// Widens the main camera's field of view by 0.2 per step for 50 steps, then narrows it by 0.2
    /// for 50 steps. Starting at 60 it climbs to about 70 and returns. The 70 and 60 checks stop
    /// drift past those bounds. Each wait lasts at least one frame.
    /// </summary>
    public IEnumerator changeView()
    {

        for (int i = 0; i < 50; i++)
        {
            if (Camera.main.fieldOfView < 70)
            {
                Camera.main.fieldOfView += 0.2f;
            }
            yield return new WaitForSeconds(0.001f);
        }

        for (int i = 0; i < 50; i++)
        {
            yield return new WaitForSeconds(0.001f);

            if (Camera.main.fieldOfView > 60)
            {
                Camera.main.fieldOfView -= 0.2f;
            }
        }
    }
    /// <summary>
    /// Tests the screen point against each control button's rect in array order and returns the
    /// first match's name. The null camera treats the buttons as screen-space overlay.
    /// </summary>
    private string ExclusionOfUIButtons(Vector2 position)
    {
        for (int i = 0; i < SingletonForScripts<References>.Instance.ControlButtons.Length; i++)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(SingletonForScripts<References>.Instance.ControlButtons[i], position, null, out insidePoints))
            {
                if (SingletonForScripts<References>.Instance.ControlButtons[i].rect.Contains(insidePoints))
                {

                    return SingletonForScripts<References>.Instance.ControlButtons[i].name;
                }
                // Reached when the point maps into the rect's local space but lies outside its
                // bounds.
                Debug.Log("Outside PointName+  " + SingletonForScripts<References>.Instance.ControlButtons[i].name);
            }

        }
        // No button contains the point.
        return string.Empty;
    }
}

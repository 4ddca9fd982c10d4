/*
 * Drives a scripted main-menu run from trigger names: it makes jumps and dashes, turns slow motion
 * on and off, and at the end stops the player and moves the camera into place. Every trigger also
 * schedules a reset of the run-attack pose.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerCollisionManagerMainMenu : MonoBehaviour
{
    public GameObject cameraPosition;
    /// <summary>
    /// Passed to PositionFunctionInOut when slow motion starts and negated when a Reset trigger
    /// ends it.
    /// </summary>
    float camValue = -10f;

    void OnTriggerEnter(Collider collider)
    {
        // Every trigger contact, whatever its name, turns RunAttack off 2 s later.
        Invoke("ResetRunAttack", 2f);
        if (collider.name.Contains("SingleJump"))
        {
            // Only the trigger named exactly "SingleJump" adds slow motion; others whose names
            // contain it just jump.
            if(collider.name== "SingleJump")
            {
                Time.timeScale = 0.3f;
                SingletonForScripts<References>.Instance.cameraFollow.PositionFunctionInOut(camValue);
            }
            

            GetComponent<ThirdPersonCharacter>().ChangeJumpPower(GetComponent<ThirdPersonUserControl>().JumpPower);
            GetComponent<ThirdPersonUserControl>().m_Jump = true;
        }
        else if (collider.name.Contains("DoubleJump"))
        {
            
            GetComponent<ThirdPersonCharacter>().ChangeJumpPower(GetComponent<ThirdPersonUserControl>().LongJumpPower);
            GetComponent<ThirdPersonUserControl>().m_Jump = true;
            
        }
        else if (collider.name.Contains("Dash"))
        {
            Time.timeScale = 0.3f;
            SingletonForScripts<References>.Instance.cameraFollow.PositionFunctionInOut(camValue);

            GetComponent<ThirdPersonUserControl>().m_SpeedUp = true;
            GetComponent<ThirdPersonUserControl>().StartSpeedAttack();
            // Invoke runs on scaled time, so at a time scale of 0.3 the 0.6 s delay lasts about 2
            // s in real time.
            Invoke("ResetSpeedUp",0.6f);
        }
        
        else if (collider.name.Contains("End"))
        {
            // Making the body kinematic stops physics from moving the player during the end
            // animation and camera move.
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Animator>().CrossFade("LevelEnd", 0.2f);
            Time.timeScale = 1f;
            CameraMovement();
        }
        else if(collider.gameObject.CompareTag("Shield"))
        {
            Time.timeScale = 0.3f;
            SingletonForScripts<References>.Instance.cameraFollow.PositionFunctionInOut(camValue);
            Invoke("ResetSpeedUp", 0.6f);
        }
        else if (collider.name.Contains("Reset"))
        {
            Time.timeScale = 1f;
            SingletonForScripts<References>.Instance.cameraFollow.PositionFunctionInOut(-camValue);
        }
       
    }

    void ResetRunAttack()
    {
        GetComponent<Animator>().SetBool("RunAttack", false);
    }

    void ResetSpeedUp()
    {
        GetComponent<ThirdPersonUserControl>().ResetSpeedUp();
    }

    void CameraMovement()
    {
        Camera.main.GetComponent<Awesome2DCamera>().enabled = false;
        // If no camera position is set, it is looked up once by name.
        if (!cameraPosition)
            cameraPosition = GameObject.Find("CameraPosition");
        iTween.MoveTo(Camera.main.gameObject, cameraPosition.transform.position, 5);
        iTween.RotateAdd(Camera.main.gameObject, new Vector3(9f, -90f, 19f), 5f);
    }
    
    public void WinEffect()
    {
    }
}

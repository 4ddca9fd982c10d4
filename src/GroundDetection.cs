using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class GroundDetection : MonoBehaviour
{
    public bool isGrounded;
    private ThirdPersonCharacter thirdPersonChar;
    // Use this for initialization
    void Start()
    {
        isGrounded = false;
        thirdPersonChar = SingletonForScripts<References>.Instance.player.GetComponent<ThirdPersonCharacter>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        // Ground is any trigger object whose name contains "env" or "hay" in any letter case;
        // others are ignored.
        if (col.gameObject.name.ToLower().Contains("env") || col.gameObject.name.ToLower().Contains("hay"))
        {
            isGrounded = true;
            thirdPersonChar.OnGroundEnter();
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.ToLower().Contains("env") || col.gameObject.name.ToLower().Contains("hay"))
        {
            // Leaving any one ground object clears the flag, even while another is still touched.
            isGrounded = false;
            thirdPersonChar.OnGroundExit();
        }
    }
}

using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class GroundDetection : MonoBehaviour
{
    public bool isGrounded;
    private ThirdPersonCharacter thirdPersonChar;
    private int groundContacts;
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
            groundContacts++;
            isGrounded = true;
            thirdPersonChar.OnGroundEnter();
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.ToLower().Contains("env") || col.gameObject.name.ToLower().Contains("hay"))
        {
            // The flag is cleared only when no other ground object is still touched.
            if (--groundContacts > 0)
                return;
            isGrounded = false;
            thirdPersonChar.OnGroundExit();
        }
    }

    // A disabled trigger gets no exit calls, and enters again once enabled.
    void OnDisable()
    {
        groundContacts = 0;
    }
}

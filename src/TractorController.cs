/*
 * Freezes or restarts the farmer's animator, the effects object and the iTween motion on a target
 * together. Start puts all of them in the stopped state.
 */
using UnityEngine;

public class TractorController : MonoBehaviour
{
    public Animator FarmerAnimator;

    public GameObject EffectsParent;

    public GameObject TargetObj_ItweenStop;

    // Use this for initialization
    void Start ()
    {

        Set_AnimationsAndEffects(false);
    }

	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Set_AnimationsAndEffects(bool val)
    {
        if (val)
        {
            FarmerAnimator.enabled = true;
            EffectsParent.SetActive(true);
            // Resume and Pause act on iTween animations already running on TargetObj_ItweenStop.
            iTween.Resume(TargetObj_ItweenStop);
        }
        else
        {
            FarmerAnimator.enabled = false;
            EffectsParent.SetActive(false);
            iTween.Pause(TargetObj_ItweenStop);
        }
    }
}

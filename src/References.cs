using UnityEngine;

/// <summary>
/// A list of references throught the game that needed.
/// Could be expanded as much as you want and as needed.
/// </summary>
public class References : SingletonForScripts<References>
{
	// References to main objects
	// Player
	public GameObject player;

    /// <summary>
    /// Reference to meshes of base patches 1
    /// </summary>
    public MeshRenderer[] BasePatch1;

    /// <summary>
    /// Reference to meshes of base patches 2
    /// </summary>
    public MeshRenderer[] BasePatch2;

    /// <summary>
    /// Reference to meshes of base patches 3
    /// </summary>
    public MeshRenderer[] BasePatch3;

    /// <summary>
    /// Reference to meshes of base patches 4
    /// </summary>
    public MeshRenderer[] BasePatch4;

    /// <summary>
    /// Reference to hieght patch 1
    /// </summary>
    public MeshRenderer[] HieghtPatch1;

    /// <summary>
    /// Reference to hieght patch 2
    /// </summary>
    public MeshRenderer[] HieghtPatch2;

    /// <summary>
    /// Reference to hieght patch 3
    /// </summary>
    public MeshRenderer[] HieghtPatch3;

    /// <summary>
    /// Reference to bridge patches
    /// </summary>
    public MeshRenderer[] BridgePatch;

    /// <summary>
    /// Prompt to overcome the fence
    /// </summary>
    public GameObject fencePrompt;

	// Reference to the collision manager
	public PlayerCollisionManager collisionManager;

	// Camera behaviour
	public Awesome2DCamera cameraFollow;

    /// <summary>
    /// Reference to jump button
    /// </summary>
	public GameObject jumpButton;

	/// <summary>
	/// Reference to speed up button
	/// </summary>
	public GameObject speedUpButton;

	/// <summary>
	/// Reference to point counter
	/// </summary>
	public GameObject pointCounter;

    // Reference to the hud without the health
    public GameObject hud;

    /// <summary>
    /// Control buttons
    /// </summary>
    public RectTransform[] ControlButtons;

    /// <summary>
    /// Reference to tutorial
    /// </summary>
    public TutorialController TutorialObj;

	// Initialisation
	void Start()
    {
        // If no tutorial is set in the inspector, take the first TutorialController under the
        // object tagged MenuBar. It stays null if no such object exists.
        if(!TutorialObj)
        {
            // This check keeps GetComponentInChildren from being called on a null result.
            if (GameObject.FindWithTag("MenuBar"))
            {
                TutorialObj = GameObject.FindWithTag("MenuBar").GetComponentInChildren<TutorialController>();
            }
        }
    }


	// Update is called once per frame
	void Update()
    {
        
    }

    /// <summary>
    /// Repeats the Start lookup on demand. It does nothing once TutorialObj is set.
    /// </summary>
    public void CheckIfTutObjExists()
    {
        if (!TutorialObj)
        {
            if(GameObject.FindWithTag("MenuBar"))
            {
                TutorialObj = GameObject.FindWithTag("MenuBar").GetComponentInChildren<TutorialController>();
            }
        }
    }

    /// <summary>
    /// Shows or hides every control button, so ControlButtons must be assigned and hold no null
    /// entries.
    /// </summary>
    public void SetControls(bool val)
    {
        for(int i = 0; i < ControlButtons.Length; i++)
        {
            ControlButtons[i].gameObject.SetActive(val);
        }
    }

    /// <summary>
    /// The index must lie within ControlButtons, or an IndexOutOfRangeException is thrown.
    /// </summary>
    public void EnableControls(int index)
    {
        ControlButtons[index].gameObject.SetActive(true);
    }
    /// <summary>
    /// Same index rule as EnableControls.
    /// </summary>
    public void DisableControls(int index)
    {
        ControlButtons[index].gameObject.SetActive(false);
    }
}

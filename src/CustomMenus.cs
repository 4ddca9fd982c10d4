/*
 * Defines an asset type, created from the Assets menu, that stores scene paths and a prefab
 * folder. New assets start with these default strings until they are edited in the inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "CustomMenuDatabase", menuName = "HelpMe!/CustomMenuDatabase", order = 1)]
public class CustomMenuDatabase : ScriptableObject
{
    public CustomMenusInput _inputValues = new CustomMenusInput();
}

[System.Serializable]
public class CustomMenusInput
{
    public string ScenePath1 = "Assets/Scenes/Plugins.unity";
    public string ScenePath2 = "Assets/Scenes/GamePlayScene.unity";
    public string ScenePath3 = "Assets/Scenes/MenuScene.unity";
    public string PrefabSavePath = @"Assets/Prefabs/NPC/";
}

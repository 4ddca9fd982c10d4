using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent game flow: the sound states, the loading screen between scenes and level unlocking.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
    public enum SoundState
    {
        MENUSOUND,
        GAMEPLAYSOUND,
        BUTTONCLICKSOUND,
        PLAYERRUNSOUND,
        PLAYERJUMPSOUND,
        PLAYERATTACKSOUND,
        PLAYERDEATHSOUND,
        SKID,
        ENEMYDEATHSOUND,
        ENEMYDEATHSOUND1,
        ENEMYDEATHSOUND2,
        DRAGONFIRESOUND,
        DRAGONDEATHSOUND,
        COW,
        PIG,
        SHEEP,
        DOOR_OPENING_SOUND,
        LEVELCOMPLETIONSOUND,
        LEVELFAIL
    }

    public const string LoadingSceneName = "LoadingScreen";

    /// <summary>
    /// Opens the loading screen, then loads build index sceneIndex (1 menu, 2 game play) behind it.
    /// A second call drops a load that has not started yet.
    /// </summary>
    public void LoadLoadingScreen(int sceneIndex)
    {
        StopAllCoroutines();
        SceneManager.LoadScene(LoadingSceneName);
        StartCoroutine(LoadBehindLoadingScreen(sceneIndex));
    }

    IEnumerator LoadBehindLoadingScreen(int sceneIndex)
    {
        // One frame for the loading screen to come up; this object outlives the scene change.
        yield return null;

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        SpinnerController spinner = FindObjectOfType<SpinnerController>();
        if (spinner)
        {
            spinner.SetOperation(operation);
        }

        // The scene is open: the channels the user has on come back, and its music starts.
        yield return operation;
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
        }
        if (UserPrefs.isMusic)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
        }
        SingeltonBase<SoundManager>.Instance.PlaySound(sceneIndex == 1 ? SoundState.MENUSOUND : SoundState.GAMEPLAYSOUND);
    }

    /// <summary>
    /// Unlocks the level after this one; progress is never lowered.
    /// </summary>
    public void SaveNextLevel(int level)
    {
        int nextLevel = level + 1;
        if (nextLevel > UserPrefs.LevelCount - 1)
        {
            nextLevel = UserPrefs.LevelCount - 1;
        }
        if (nextLevel > UserPrefs.currentLevel)
        {
            UserPrefs.currentLevel = nextLevel;
        }
        UserPrefs.Save();
    }
}

/*
 * Settings and progress live in static fields with defaults of sound and music on and everything
 * else zero or false. Each field maps to one PlayerPrefs key, and the stars use one key per level.
 * Booleans are stored as 1 or 0.
 */
using UnityEngine;

/// <summary>
/// Settings and progress kept in PlayerPrefs. They are read on first use and again by Load; Save
/// writes them all back.
/// </summary>
public static class UserPrefs
{
    public const int LevelCount = 25;

    public static bool isSound = true;
    public static bool isMusic = true;
    public static bool isTutorialFinished;
    public static bool isRatesUS;
    public static int currentLevel;
    /// <summary>
    /// One star count per level number, 0 to 24, stored under LevelStars followed by the index, for
    /// example LevelStars3.
    /// </summary>
    public static int[] LevelsStars = new int[LevelCount];

    private const string SoundKey = "isSound";
    private const string MusicKey = "isMusic";
    private const string TutorialKey = "isTutorialFinished";
    private const string RatesUSKey = "isRatesUS";
    private const string CurrentLevelKey = "currentLevel";
    private const string LevelStarsKey = "LevelStars";

    static UserPrefs()
    {
        Load();
    }

    public static void Load()
    {
        // Only a stored 1 reads as true; 0 or any other value reads as false.
        isSound = PlayerPrefs.GetInt(SoundKey, 1) == 1;
        isMusic = PlayerPrefs.GetInt(MusicKey, 1) == 1;
        isTutorialFinished = PlayerPrefs.GetInt(TutorialKey, 0) == 1;
        isRatesUS = PlayerPrefs.GetInt(RatesUSKey, 0) == 1;
        currentLevel = PlayerPrefs.GetInt(CurrentLevelKey, 0);

        // Filled in place, so a reference to the array stays current.
        if (LevelsStars == null || LevelsStars.Length != LevelCount)
        {
            LevelsStars = new int[LevelCount];
        }
        for (int i = 0; i < LevelCount; i++)
        {
            LevelsStars[i] = PlayerPrefs.GetInt(LevelStarsKey + i, 0);
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt(SoundKey, isSound ? 1 : 0);
        PlayerPrefs.SetInt(MusicKey, isMusic ? 1 : 0);
        PlayerPrefs.SetInt(TutorialKey, isTutorialFinished ? 1 : 0);
        PlayerPrefs.SetInt(RatesUSKey, isRatesUS ? 1 : 0);
        PlayerPrefs.SetInt(CurrentLevelKey, currentLevel);
        for (int i = 0; i < LevelsStars.Length; i++)
        {
            PlayerPrefs.SetInt(LevelStarsKey + i, LevelsStars[i]);
        }
        // PlayerPrefs.Save flushes the values written above to storage.
        PlayerPrefs.Save();
    }
}

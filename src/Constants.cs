/// <summary>
/// Game-wide values: the level picked on the menu, the cut-scene story text and the hit-effect
/// prefab suffixes.
/// </summary>
public static class Constants
{
    public static int selectedLevel;

    public static bool isLevelComplete;

    public static string[] StoryLine = { "Story text goes here." };

    /// <summary>
    /// Appended to "Effects/HitEffects" to name a hit-effect prefab.
    /// </summary>
    public static string[] HitEffectsName = { "1", "2", "3" };
}

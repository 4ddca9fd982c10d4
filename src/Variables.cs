/// <summary>
/// Run-time switches shared by the player scripts. Control and movement start allowed; the HUD
/// countdown locks them and unlocks them when the run starts.
/// </summary>
public static class Variables
{
    public static bool CanUseControls = true;
    public static bool CanUseSlide = true;
    public static bool CanUseJump = true;
    public static bool canPlayerMove = true;

    public static bool isLevelComplete;

    public static int healthDecreaseValOnAttack = 1;

    public static int CurrentHealthHearts = 4;
}

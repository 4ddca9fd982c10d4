/*
 * Holds the string names that scene objects must carry as Unity tags or object names, so code can
 * find or compare them without retyping literals. Each value must match the editor's spelling
 * exactly, because string comparison is case-sensitive. Several constant names differ from their
 * values in spelling or casing, so always check the value rather than the identifier.
 */
using UnityEngine;

/// <summary>
/// A plain class with only const strings; C# inlines const values into the code that uses them, so
/// changing one needs every user recompiled.
/// </summary>
public class Tags {
    public const string LevelEndTrigger = "LevelEndTrigger";
    /// <summary>
    /// Same value as RevivePosition further down, so either constant matches the same tagged
    /// object.
    /// </summary>
    public const string ReviveTrigger = "RevivePosition";
    public const string PlayerDeathTrigger = "PlayerDeathTrigger";
    public const string PlayerDeathCollider = "PlayerDeathCollider";
    /// <summary>
    /// "MainCamera" is the built-in tag that Unity's Camera.main looks for.
    /// </summary>
    public const string mainCamera = "MainCamera";
    public const string cameraPositions = "CameraPositions";
    /// <summary>
    /// "Player" is also one of Unity's built-in tags.
    /// </summary>
    public const string player = "Player";
    public const string EnemyHealthBar = "EnemyHealthBar";
    public const string enemy = "Enemy";
    public const string human = "Human";
    public const string NPC = "NPC";
    public const string Dragon = "Dragon";
    public const string Fire = "Fire";
    public const string FireDirection = "FireDirection";
    public const string PlayerDetectionCollider = "PlayerDetectionCollider";
    public const string DragonCollider = "DragonCollider";
    public const string DragonBodyParent = "DragonBodyParent";
    public const string Bridge = "Bridge";
    public const string LoadPatchesTrigger = "LoadPatchesTrigger";
    public const string RevivePosition = "RevivePosition";
    public const string TutorialJump = "TutorialJump";
    public const string TutorialSpeedUp = "TutorialSpeedUp";
    public const string TutorialLongJump = "TutorialLongJump";
    public const string TutorialDoubleJump = "TutorialDoubleJump";
    public const string DisableJump = "DisableJump";
    public const string SkidTutorial = "SkidTutorial";
    public const string EnableJump = "EnableJump";
    public const string Hurdles = "Hurdles";
    public const string Ragdoll = "Ragdoll";
    public const string Rocks = "Rocks";
    public const string hud = "Hud";
    public const string MenuBar = "MenuBar";
    public const string triggerSensitive = "TriggerSensitive";
    public const string challengeStartCounter = "ChallengeStartCounter";
    public const string questPickPanel = "QuestPickPanel";
    public const string lbl_QuestDescription = "lbl_QuestDescription";
    public const string PlayerSelectionMenu = "PlayerSelectionMenu";
    /// <summary>
    /// The value ends in lowercase "Thankyou", unlike the constant name.
    /// </summary>
    public const string LevelThankYou = "LevelThankyou";
    public const string LevelFail = "LevelFail";
    public const string LevelComplete = "LevelComplete";
    public const string levelSelectionMenu = "LevelSelectionMenu";
    public const string MainMenu = "MainMenu";
    public const string LevelSettings = "LevelSettings";
    public const string LevelExit = "LevelExit";
    public const string RateUs = "RateUs";
    public const string Enjoying = "Enjoying";
    /// <summary>
    /// The constant is named References but its value is "Referrer".
    /// </summary>
    public const string References = "Referrer";
    public const string Revive = "Revive";
    public const string ModeSelectionMenu = "ModeSelectionMenu";
    public const string lockedLevelSkip = "LockedLevelSkip";
    public const string LockedLevelScriptCoinVideo = "LockedLevelScriptCoinVideo";
    public const string AlignedArrow = "AlignedArrow";
    /// <summary>
    /// The value is plural, "NoMoreAds".
    /// </summary>
    public const string NoMoreAd = "NoMoreAds";
    public const string waypoint = "Waypoint";
    /// <summary>
    /// The value carries an "NPC" prefix that the constant name lacks.
    /// </summary>
    public const string playerDetectionTrigger = "NPCPlayerDetectionTrigger";
    public const string Knife = "Knife";
    public const string CrowBar = "CrowBar";
    public const string Bat = "Bat";
    public const string Shield = "Shield";
    public const string PowerUp = "PowerUp";
    public const string ShieldEffect = "ShieldEffect";
    public const string TutorialManager = "TutorialManager";
    public const string manager = "Manager";
    public const string LevelManager = "LevelManager";
    public const string WeaponsManager = "WeaponsManager";
    public const string Fence = "Fence";
    public const string wallBlue = "WallBlue";
    public const string wallBrown = "WallBrown";
    public const string wallGrey = "WallGrey";
    public const string exitWall = "ExitWall";
    public const string Arrow = "Arrow";
    public const string EffectsController = "EffectsController";
    public const string Joystick = "Joystick";
    public const string CrossPromotionAdOverall = "CrossPromotionAdOverall";
    public const string CrossPromotionAd = "CrossPromotionAd";
}

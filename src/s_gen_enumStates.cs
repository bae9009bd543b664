/*
 * Enumerations for menu screens, levels, needs, goals, animations and unit states. LevelOrder
 * holds scene build indices: Level_01 is 2 and Score is 18, so a level's Lvl value is its build
 * index minus LevelOrder.Level_01.
 */
using UnityEngine;

public enum MenuState
{
    Intro, Loading, MainMenu, EpSelect,
    Lvl01Pre, Lvl02Pre, Lvl03Pre, Lvl04Pre, Lvl05Pre, Lvl06Pre, Lvl07Pre, Lvl08Pre,
    Credits, ReloadMainMenu
}

public enum Lvl
{
    Level_01, Level_02, Level_03, Level_04, Level_05, Level_06, Level_07, Level_08
}

public enum NeedState
{
    Content, HealthNeed, FirearmsNeed, Defend
}

public enum CurrentAnimation
{
    Idle, Run, WoundedRun, MeleeAttack, RangedAttack, Pickup, Death
}

public enum Goal
{
    Defend, GetHealth, GetWeapon, Kill
}

public enum UnitState
{
    Moving
}

public enum MoveState
{
    Idle
}

// The build order of the scenes
public enum LevelOrder
{
    Boot = 0, Game = 1,
    Level_01, Level_02, Level_03, Level_04, Level_05, Level_06, Level_07, Level_08,
    Tutorial_01, Tutorial_02, Tutorial_03, Tutorial_04, Tutorial_05, Tutorial_06, Tutorial_07, Tutorial_08,
    Score
}

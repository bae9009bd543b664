/*
 * Shared enumerations: button actions grouped by screen, an active placement or targeting mode,
 * and two connection kinds.
 */
using UnityEngine;

/// <summary>
/// Values are implicit integers in declaration order, and Unity serializes enum fields by that
/// integer. Inserting a member mid-list shifts every later value, while adding at the end keeps
/// existing ones.
/// </summary>
public enum ButtonType
{
    //Menus
    MenuPlay, MenuOptions, MenuTutorial,

    //Pre-Show
    PreCam, PreMenu, PreBillboard, PreRoadblockPlacement,

    //Level
    Showtime, ShowCam, ShowMenu,
    ShowCamPlacement, ShowHealthPlacement, ShowWeaponPlacement, ShowOpenGate,
    ShowBillboardPlacement,

    //Change Level
    LoadLevel1, LoadLevel2, LoadLevel3, LoadEpisodeSelect, LoadSettings, LoadMainMenu,
    ShowMapToggle, LoadLevel4, LoadLevel5, LoadLevel6, LoadLevel7, LoadLevel8,

    //Pre-Show Menu

    PreLevel1, PreLevel2, PreLevel3, PreLevel4, PreLevel5, PreLevel6, PreLevel7, PreLevel8, PreLvlLocked,

    ReloadMainMenu,

    TapToProceed,

    Undo,

    PreLocked,

    Tutorial1, Tutorial2, Tutorial3, Tutorial4, Tutorial5, Tutorial6, Tutorial7, Tutorial8, Credits,

    ReloadPreLevel1, ReloadPreLevel2, ReloadPreLevel3, ReloadPreLevel4, ReloadPreLevel5, ReloadPreLevel6, ReloadPreLevel7, ReloadPreLevel8

}
public enum ButtonActive
{
    None, CamPlacement, HealthPlacement, WeaponPlacement,
    RoadblockPlacement, BillboardPlacement, ZombieTarget

}

public enum ConnectionType
{
    Connection, ModifyNode
}

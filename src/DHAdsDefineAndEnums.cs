/*
 * Declares seven enums used as plain labels; none sets explicit values, so each member's integer
 * is its position counting from zero, and reordering members changes those integers.
 */
using UnityEngine;


public enum ShowAdsMenu
{
    OpenGame,
	MainMenu,
    Map,
    WorldSelect,
    Gameplay,
    Win,
    Lose,
	UpLevel,
	Pause
}

public enum DHAdsSDK
{
    AdMob,
    Facebook,
    UnityAds,
    StartApp,
    ChartBoost,
    AdColony
}

public enum GameModes
{
    Classic,
    Arcade,
    Relax
}

public enum GameMusic
{
    Main
}

public enum GameScene
{
    Menu,
    GamePlay,
    Loading
}

public enum GameSound
{
    Click,
    CantMove,
    Touch,
    Connect
}

public enum ObjectType
{
    TwoTimesScoreBanana,
    FrenzyBanana,
    FreezeBanana,
    MinusTenBomb,
    GameOverBomb
}

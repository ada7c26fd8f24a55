/*
 * Lists the analytic event kinds; with no explicit values, each member's integer is its position
 * counting from zero.
 */
using UnityEngine;

public enum AnalyticEventType
{
    eventStartGame,
    eventBuyItem,
    eventSelectLevel,
    eventStartLevel,
    eventCompleteLevel,
    eventReplayLevel,
    eventSelectMode,
    eventBuyCoinIAP,
    eventPlayRewaredVideo,
    eventOpenSetting,
    eventTapLike,
    eventTapShare,
    eventSelectWorld,
    eventFailLevel,
    eventTapMoreGame,

}

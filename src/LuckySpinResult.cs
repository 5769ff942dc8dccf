/*
 * LuckySpinResult pins values 0–5 to the wheel outcomes, four diamond packs and two hint outcomes,
 * so reordering members keeps each value; LuckySpinState orders the popup's lifecycle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public enum LuckySpinResult
{
    DiamondPackA = 0,
    DiamondPackB = 1,
    DiamondPackC = 2,
    DiamondPackD = 3,
    UseHint = 4,
    WatchAdToHint = 5
}

enum LuckySpinState
{
    Ready,          // 初始状态，可以停止
    Stopping,       // 正在停止转盘
    Claim,          // 已选择结果，可以领取
    Closed          // 已经弹窗关闭
}

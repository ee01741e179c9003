using UnityEngine;
using DG.Tweening;
using NFrame;

public class FrameTools
{
    /// <summary>
    /// Changing this shifts every message ID built from it, so senders and registered listeners
    /// must agree on it.
    /// </summary>
    public const ushort MSGSpan = 3000;// 游戏中统一规定 - 进入每个游戏的消息ID需要加的 统一大小
}

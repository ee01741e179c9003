/*
 * Empty class with only a public parameterless constructor and no state.
 */
using UnityEngine;

public class RecvTouchPanelMsgBase
{
    public RecvTouchPanelMsgBase()
    {
    }
}

/*
 * A message with ID 15193 that carries a sprite and the tool index selecting which listener
 * applies it.
 */
using UnityEngine;

public class Character_ChangeSpriteMsg : MsgBase 
{
    public Sprite sprite;
    public Sprite sprite1;
    public int toolIndex;
    public Character_ChangeSpriteMsg(int toolIndex,Sprite sprite)
    {
        this.msgID = 15193;
        this.sprite = sprite;
        this.toolIndex = toolIndex;
    }
}

/*
 * Swaps the sprite on targetRenderer when a 15193 message carries this object's toolIndex;
 * messages for other indexes return before ChangeSprite. Subclasses can override ChangeSprite,
 * which receives the message already cast-checked by ProcessEvent.
 */
using UnityEngine;

public class ChangeSpriteCharacterBase : CharacterBase 
{
    public SpriteRenderer targetRenderer;
    public int toolIndex;
    public ChangeSpriteCharacterBase()
    {

    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 15193:
                Character_ChangeSpriteMsg changeMsg = (Character_ChangeSpriteMsg)tmpMsg;
                if (toolIndex != changeMsg.toolIndex) return;
                ChangeSprite(tmpMsg);
                break;
        }
    }

    protected void Start()
    {
        msgIDs = new ushort[]
        {
            15193
        };
        RegistSelf(this, msgIDs);
    }

    protected virtual void ChangeSprite(MsgBase msg)
    {
        Character_ChangeSpriteMsg c = (Character_ChangeSpriteMsg)msg;
        // A null renderer turns the swap into a no-op.
        if (targetRenderer != null) targetRenderer.sprite = c.sprite;
    }
}

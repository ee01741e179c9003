/*
 * Drives the level's character from message-bus events: IDs 15197–15199 switch DragonBones
 * animations and set isNormalState, and 15190 with tag 5 shows the bag. While the character is in
 * its normal state, Update replays the idle animation every 10 seconds. ChangeClothing and
 * ChangeShoes each run once. Each cross-fades a Before sprite into an After sprite, and when the
 * fade ends it awards a mission point (3 for clothes, 4 for shoes) and plays a voice line.
 * LV1Tool2 sends 15198 when it is pressed or dragged and 15199 when it is released.
 */
using UnityEngine;
using DragonBones;

using DG.Tweening;
using Random = UnityEngine.Random;

public class CharacterControl_Lv1 : CharacterBase
{
    public UnityArmatureComponent _animation;
    public Transform clothing;
    public Transform shoes;
    public GameObject bag;
    /// <summary>
    /// Gates the idle timer in Update. Only 15199 sets it back to true, and 15197 and 15198 clear
    /// it.
    /// </summary>
    bool isNormalState = true;
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 15197:
                // Plays the animation once and resets timeScale to 1 before the intro voice line
                // starts.
                _animation.animation.Play("newAnimation",1);
				_animation.timeScale = 1;
                isNormalState = false;
			    SendMsg(new PlayAudioMsg("1 - This is my life",AudioPlayTag.Once));
                break;
            case 15198:
                isNormalState = false;
                _animation.animation.Play("newAnimation_shuaya",-1);
                break;
            case 15199:
                isNormalState = true;
                _animation.animation.Play("newAnimation_putong",1);
                break;
            case 15190:
                // A direct cast, so any message arriving with ID 15190 must be a
                // Character_ActionMsg or it throws InvalidCastException.
                var m = (Character_ActionMsg)tmpMsg;
                if (m.tTag == TiggerCharacterTag.TiggerCharacterTag_5)
                {
                    ShowBag();
                }
                break;

        }
    }

    void Start()
    {
        msgIDs = new ushort[]{15197,15198,15199,15190};
        RegistSelf(this, msgIDs);
    }
    
    /// <summary>
    /// One-shot guards: the first call sets them, and any later call returns at once, even while
    /// the fade is still running.
    /// </summary>
    bool clothingComplete;
    bool shoesComplete;

    public void ChangeClothing()
    {
        if (clothingComplete)
            return;
        clothingComplete = true;
        var after = clothing.Find("After").GetComponent<SpriteRenderer>();
        var before = clothing.Find("Before").GetComponent<SpriteRenderer>();
        after.gameObject.SetActive(true);
        before.gameObject.SetActive(true);
        // After is forced fully transparent before its fade-in, so both fades go from 0 to 1 and
        // from 1 to 0 over the same second.
        after.color = new Color(1, 1, 1, 0);
        after.DOFade(1, 1);
        // The mission point and voice line wait for the fade-out to finish, while the wipe sound
        // below plays right away.
        before.DOFade(0, 1).OnComplete(() =>
        {
            SendMsg(new SceneCharacter_AddMissionPointMsg(3, after.transform,1));
			SendMsg(new PlayAudioMsg("3 - Same outfit everyday",AudioPlayTag.Once));
        });
		SendMsg(new PlayAudioMsg("wipe",AudioPlayTag.Once));

    }
    public void ChangeShoes()
    {
        if (shoesComplete)
            return;
        shoesComplete = true;
        var after = shoes.Find("After").GetComponent<SpriteRenderer>();
        var before = shoes.Find("Before").GetComponent<SpriteRenderer>();
        after.gameObject.SetActive(true);
        before.gameObject.SetActive(true);
        after.color = new Color(1, 1, 1, 0);
        after.DOFade(1, 1);
        before.DOFade(0, 1).OnComplete(() =>
        {
			SendMsg(new SceneCharacter_AddMissionPointMsg(4, after.transform,1));
			SendMsg(new PlayAudioMsg("4 - Pack up my bag and I'm ready for work!",AudioPlayTag.Once));
        });
		SendMsg(new PlayAudioMsg("wipe",AudioPlayTag.Once));
		
    }

    public void ShowBag()
    {
        bag.SetActive(true);
    }

    /// <summary>
    /// The timer is not reset when the state leaves normal, so time gathered earlier carries over
    /// when 15199 restores it.
    /// </summary>
    float timer;
    void Update()
    {
        if (isNormalState)
        {
            timer += Time.deltaTime;
            // Example: the timer reaches 10.02 s, the idle animation plays once and the timer
            // drops to 0 for the next 10 s cycle.
            if (timer > 10)
            {
                _animation.animation.Play("newAnimation_putong", 1);
                timer = 0;
            }
        }
    }
}

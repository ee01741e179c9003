/*
 * Runs one level scene as a message-driven base class. Start registers five message IDs, builds
 * five mission-point counters from MissionPoint and a table of seven per-tool callbacks, and can
 * start the level on its own. Init messages choose per-character init and start hooks by the
 * global CharacterIndex, and start messages also broadcast the common Init and Start messages.
 * Mission-point messages feed one counter per tool: a completed counter ticks its tool button, and
 * once all five are complete OnAllComplete runs. Subclasses fill in the empty virtual hooks and
 * use the coroutine helpers to wait on animations, timers or camera moves.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LvBase : CharacterBase
{
    /// <summary>
    /// Point counter for one tool; once currMissionPoint reaches targetPoint it stays complete for
    /// good.
    /// </summary>
    protected class MissionPointsUint
    {
        private bool _isComplete;
        public int currMissionPoint;
        public int targetPoint;

        public MissionPointsUint(int targetPoint)
        {
            this.targetPoint = targetPoint;
        }

        public bool isComplete
        {
            get
            {
                return _isComplete;
            }
        }

        /// <summary>
        /// Adds points and reports completion: with targetPoint 3 and single points, the calls
        /// return false, false, true, and a target of 0 completes on the first add. After
        /// completion the early return yields true again without adding anything, so every later
        /// call also reports completion.
        /// </summary>
        public bool AddMissionPoint(int point)
        {
            if (_isComplete) return _isComplete;
            currMissionPoint += point;
            if (targetPoint <= currMissionPoint)
            {
                _isComplete = true;
                return true;
            }
            return false;
        }
    }

    protected int Lv;

    public bool iSAutoStart = false;

    public string sceneName;

    public UnityEvent OnLvStart;

    private MissionPointsUint[] missionPointsUint;

    private UnityAction<int>[] CompleteAction;

    private UnityAction[] CharacterInitAction;

    private UnityAction[] CharacterStartAction;

    protected bool skipThisAciton = false;

    /// <summary>
    /// Read from GlobalData on every access, so the value saved on the selection screen applies
    /// whenever a hook is picked; it indexes six-entry hook tables, so it must be 0 to 5.
    /// </summary>
    protected int CharacterIndex
    {
        get
        {
            return GlobalData.GetInt("CharacterIndex");
        }
    }

    /// <summary>
    /// Inspector targets for the five mission counters, copied into them once in Start; changing
    /// this array later does not affect existing counters.
    /// </summary>
    public int[] MissionPoint = new int[5];

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            // Level start: OnLvStart fires before the common Init and Start messages go out.
            // LvStart then calls the start hook for CharacterIndex, and that hook table exists
            // only after an init (15008) has built it.
            case 15007:
                if (OnLvStart != null) OnLvStart.Invoke();
                SendMsg(new MsgBase((ushort)Msg_Common.Init));

                SendMsg(new MsgBase((ushort)Msg_Common.Start));
                StartCoroutine(LvStart());
                break;

            case 15008:
                InitScene();
                break;

            case 15076:
                // The cast holds only because 15076 is the ID that
                // SceneCharacter_AddMissionPointMsg sets; another message type carrying this ID
                // would throw an InvalidCastException here.
                SceneCharacter_AddMissionPointMsg msg = (SceneCharacter_AddMissionPointMsg)tmpMsg;
                AddMissionPoint(msg.toolIndex, msg.completeEffectPopPos, msg.point);
                break;

            case 15078:
                ChangeNextScene();
                break;

            case 15079:
                ChangeLastScene();
                break;
        }
    }

    /// <summary>
    /// StartCoroutine runs this synchronously up to the first yield, so the start hook executes
    /// inside the call that started the coroutine.
    /// </summary>
    protected virtual IEnumerator LvStart()
    {
        StartScene();
        yield return 0;
    }

    protected virtual void InitScene()
    {
        InitSceneCharacter(CharacterIndex);
    }

    private void StartScene()
    {
        CharacterStartAction[CharacterIndex]();
    }

    /// <summary>
    /// Rebuilds both the init and start hook tables on every call, then runs the init hook for
    /// Index.
    /// </summary>
    protected void InitSceneCharacter(int Index)
    {
        InitCharacterInitAction();
        CharacterInitAction[Index]();
    }

    /// <summary>
    /// Overload without a pop position; the tick message then carries null.
    /// </summary>
    protected virtual void AddMissionPoint(int toolIndex, int point = 1)
    {
        AddMissionPoint(toolIndex, null, point);
    }

    protected virtual void AddMissionPoint(int toolIndex,Transform popPos , int point = 1)
    {
        if (missionPointsUint == null)
        {
            Debug.Log("MissionPoint is null!!");
            return;
        }

        // toolIndex is 1-based: tool 1 uses counter 0 and ToolAction_1. Only five counters exist,
        // so toolIndex must be 1 to 5 here.
        int uintIndex = toolIndex - 1;
        // The tick message and OnToolComplete run whenever the counter reports completion, and it
        // reports completion on every add after the first one that completed it.
        if (missionPointsUint[uintIndex].AddMissionPoint(point))
        {
            SendMsg(new LeftPanel_AddTickToBtnMsg(toolIndex, popPos));
            OnToolComplete(toolIndex);
        }
        // The tool action receives the running total, not the added amount: three single adds pass
        // 1, 2 and 3. After completion the total no longer changes.
        CompleteAction[uintIndex](missionPointsUint[uintIndex].currMissionPoint);
        OnMissionPointAdd(toolIndex);
        // Completion does not reset, so once all five counters are done, OnAllComplete runs on
        // every later add.
        if (AllToolIsComplete())
        {
            OnAllComplete();
        }
    }

    /// <summary>
    /// True only when all five counters are complete; a counter whose target is 0 still needs one
    /// add first.
    /// </summary>
    private bool AllToolIsComplete()
    {
        for (int i = 0; i < missionPointsUint.Length; i++)
        {
            if (!missionPointsUint[i].isComplete)
            {
                return false;
            }
        }
        return true;
    }

    protected virtual void OnToolComplete(int toolIndex)
    {
        SendMsg(new PlayAudioMsg("particles2", AudioPlayTag.None, false, 1f, null));
    }

    protected virtual void OnMissionPointAdd(int toolIndex)
    {

    }

    protected virtual void OnAllComplete()
    {

    }

    protected virtual void ChangeNextScene()
    {

    }

    protected virtual void ChangeLastScene()
    {

    }

    protected virtual void ToolAction_1(int point)
    {
    }

    protected virtual void ToolAction_2(int point)
    {

    }

    protected virtual void ToolAction_3(int point)
    {

    }

    protected virtual void ToolAction_4(int point)
    {

    }

    protected virtual void ToolAction_5(int point)
    {

    }

    protected virtual void ToolAction_6(int point)
    {

    }

    protected virtual void ToolAction_7(int point)
    {

    }

    protected virtual void CharacterInitAction_0()
    {

    }

    protected virtual void CharacterInitAction_1()
    {

    }

    protected virtual void CharacterInitAction_2()
    {

    }

    protected virtual void CharacterInitAction_3()
    {

    }

    protected virtual void CharacterInitAction_4()
    {

    }

    protected virtual void CharacterInitAction_5()
    {

    }

    protected virtual void CharacterStartAction_0()
    {

    }

    protected virtual void CharacterStartAction_1()
    {

    }

    protected virtual void CharacterStartAction_2()
    {

    }

    protected virtual void CharacterStartAction_3()
    {

    }

    protected virtual void CharacterStartAction_4()
    {

    }

    protected virtual void CharacterStartAction_5()
    {

    }

    /// <summary>
    /// Empty coroutine hook for subclasses; nothing in this class starts it.
    /// </summary>
    protected virtual IEnumerator PreLoadAssetBundleData()
    {
        yield return 0;
    }

    /// <summary>
    /// Registration comes first so messages can reach ProcessEvent. With iSAutoStart the level
    /// inits and starts here, but the start hook runs before InitMissionPoints and InitAction
    /// further down, so a direct AddMissionPoint call inside that hook only logs that the counters
    /// are null. On this path OnLvStart fires after the start hook, while the 15007 path fires it
    /// first.
    /// </summary>
    protected void Start()
    {
        msgIDs = new ushort[]
        {
            15007,15008,
            15076,15078,
            15079
        };
        RegistSelf(this, msgIDs);
        if (iSAutoStart)
        {
            InitScene();
            SendMsg(new MsgBase((ushort)Msg_Common.Init));

            SendMsg(new MsgBase((ushort)Msg_Common.Start));
            StartCoroutine(LvStart());
            if (OnLvStart != null) OnLvStart.Invoke();
        }
        // First-run audio setup: while AudioInit reads 0, audio is marked open and unmuted, and
        // setting AudioInit to 1 keeps this from running again.
        if (GlobalData.GetInt("AudioInit") == 0)
        {
            GlobalData.SetInt("AudioOpen", 1);
            GlobalData.SetInt("AudioInit", 1);
            SendMsg(new SetMuteMsg(false));
        }
        InitMissionPoints();
        InitAction();
    }

    private void InitMissionPoints()
    {
        // Fixed at five counters, each taking its target from the same index of MissionPoint.
        missionPointsUint = new MissionPointsUint[5];
        for (int i = 0; i < missionPointsUint.Length; i++)
        {
            missionPointsUint[i] = new MissionPointsUint(MissionPoint[i]);
        }
    }

    private void InitAction()
    {
        // Seven slots with index 0 for tool 1, so CompleteAction[toolIndex - 1] reaches the
        // ToolAction with the matching number.
        CompleteAction = new UnityAction<int>[7];
        CompleteAction[0] = ToolAction_1;
        CompleteAction[1] = ToolAction_2;
        CompleteAction[2] = ToolAction_3;
        CompleteAction[3] = ToolAction_4;
        CompleteAction[4] = ToolAction_5;
        CompleteAction[5] = ToolAction_6;
        CompleteAction[6] = ToolAction_7;
    }

    /// <summary>
    /// Both tables hold six entries, one per character index 0 to 5; StartScene needs this method
    /// to have run at least once.
    /// </summary>
    private void InitCharacterInitAction()
    {
        CharacterInitAction = new UnityAction[6];
        CharacterInitAction[0] = CharacterInitAction_0;
        CharacterInitAction[1] = CharacterInitAction_1;
        CharacterInitAction[2] = CharacterInitAction_2;
        CharacterInitAction[3] = CharacterInitAction_3;
        CharacterInitAction[4] = CharacterInitAction_4;
        CharacterInitAction[5] = CharacterInitAction_5;

        CharacterStartAction = new UnityAction[6];
        CharacterStartAction[0] = CharacterStartAction_0;
        CharacterStartAction[1] = CharacterStartAction_1;
        CharacterStartAction[2] = CharacterStartAction_2;
        CharacterStartAction[3] = CharacterStartAction_3;
        CharacterStartAction[4] = CharacterStartAction_4;
        CharacterStartAction[5] = CharacterStartAction_5;
    }

    /// <summary>
    /// When sceneName is set, destruction also sends a HunkAssetRes message for that scene.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (!string.IsNullOrEmpty(sceneName)) SendMsg(new HunkAssetRes(true, sceneName, string.Empty, string.Empty, 6002, 6007));
    }

    /// <summary>
    /// Waits on the current animator state of one layer until it ends or skipThisAciton is set.
    /// actionDict maps normalized-time thresholds to actions: each action fires once, on the first
    /// 0.1 s poll whose time has passed its key, so key 0.5 fires at a poll that reads 0.55. Fired
    /// keys are removed after the foreach, because removing them during enumeration would break it,
    /// and this also empties them from the caller's dictionary. On skip, every action not yet fired
    /// runs at once, and the flag is cleared for the next wait.
    /// </summary>
    protected IEnumerator WaitPlayOrSkip(Animator characterAnimator, int animatiorLayer = 0, Dictionary<float, UnityAction> actionDict = null)
    {
        // The state is first sampled only after this 0.4 s delay.
        yield return new WaitForSeconds(0.4f);
        AnimatorStateInfo state = characterAnimator.GetCurrentAnimatorStateInfo(animatiorLayer);
        List<float> removeList = new List<float>();
        while (!skipThisAciton && state.normalizedTime < 1)
        {
            state = characterAnimator.GetCurrentAnimatorStateInfo(animatiorLayer);
            if (actionDict != null)
            {
                foreach (KeyValuePair<float, UnityAction> pair in actionDict)
                {
                    if (pair.Key < state.normalizedTime)
                    {
                        pair.Value();
                        removeList.Add(pair.Key);
                    }
                }

                foreach (float key in removeList)
                {
                    actionDict.Remove(key);
                }
                removeList.Clear();
            }
            yield return new WaitForSeconds(0.1f);
        }
        if (skipThisAciton && actionDict != null)
        {
            foreach (KeyValuePair<float, UnityAction> pari in actionDict)
            {
                pari.Value();
            }
        }
        skipThisAciton = false;
    }

    /// <summary>
    /// Counts 0.1 per poll instead of measuring real time, and ends once the count exceeds dt or
    /// skip is set: dt 0.25 gives counts of 0.1, 0.2 and 0.3, which is three 0.1 s waits. It does
    /// not clear skipThisAciton.
    /// </summary>
    protected IEnumerator WaitPlayOrSkip(float dt)
    {
        float timer = 0;
        bool timeOut = false;
        while (!timeOut)
        {
            timer += 0.1f;
            if (timer > dt || skipThisAciton) { timeOut = true; }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Set on the first FocusingAction call and never cleared, so only that first call moves the
    /// camera.
    /// </summary>
    private bool focusingActionSwitch;
    /// <summary>
    /// Tweens the camera (Camera.main unless one is passed) to worldPos and to the orthographic
    /// size over duration, then yields until the size tween finishes.
    /// </summary>
    protected IEnumerator FocusingAction(Vector2 worldPos ,float size , float duration ,Camera _camera = null)
    {
        if (!focusingActionSwitch)
        {
            focusingActionSwitch =true;
            Camera camera = Camera.main;
            if (_camera != null) camera = _camera;
            camera.transform.DOMove(worldPos, duration);
            yield return camera.DOOrthoSize(size,duration).WaitForCompletion();
        }
    }

    /// <summary>
    /// Pressing A runs the scene init and the level start coroutine again, without the messages or
    /// the OnLvStart event of a normal start.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            InitScene();
            StartCoroutine(LvStart());
        }
    }
}

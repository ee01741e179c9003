/*
 * Runs the level as one coroutine. LvStart passes through fixed stages and waits between them by
 * polling the goOn flag every 0.1 s, after resetting it to false. Callbacks set the flag: the
 * preface panel, the camera click, OnToolComplete for tool 4, the light panel and the reward
 * panel. OnToolComplete advances the tool chain by sending the next ToolActionMsg values. Once the
 * light panel finishes, the script plays the closing sequence on fixed timers, records completion
 * and loads MapScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SceneControl_Lv4 : LvBase
{
    public Transform camera;
    public Transform camera_Step2;
    public GameObject tool1Scene;

    public GameObject Tool1UI;
    public GameObject light;
    public GameObject EDScene;
    public GameObject Resume;
    public GameObject approved;

    public ParticleSystem tool1ps;
    public Transform megan;
    public ParticleSystem ps;
    public GameObject sceneLock;

    /// <summary>
    /// A shared one-shot gate. Each wait resets it first, so a signal left over from an earlier
    /// stage cannot let the next wait through.
    /// </summary>
    private bool goOn;
    protected override IEnumerator LvStart()
    {
        SpriteRenderer[] tool1sps = tool1Scene.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < tool1sps.Length; i++)
        {
            // The renderers are made transparent before the scene is hidden, so the later DOColor
            // to opaque white fades them in from nothing.
            tool1sps[i].color = new Color(1, 1, 1, 0);
        }
        EDScene.SetActive(false);
        tool1Scene.SetActive(false);
        camera_Step2.gameObject.SetActive(false);

        //展示PrefacePanel
        PanelBase.OpenPanel<PrefacePanel>("PrefacePanel", PanelLayer.Tips, 0, new UnityAction(() =>
        {

        }),
        new UnityAction(() =>
        {
            goOn = true;
        }));
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        //锁
        if (sceneLock != null)
        {
            sceneLock.SetActive(true);
            // Unity's overloaded comparison reports a destroyed object as null, so this waits
            // until something destroys sceneLock.
            while (sceneLock != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return base.LvStart();
        // goOn is still true from the preface panel. Without this reset, the camera-click wait
        // below would pass at once.
        goOn = false;

        Debug.Log("111");
        SendMsg(new PlayAudioMsg("0 - What's happening! The photographic equipments seem to be broken",AudioPlayTag.Once));
        yield return new WaitForSeconds(0.8f);
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_1));
        camera.GetComponent<BoxCollider2D>().enabled = true;
        // OnCameraClick disables the collider and removes itself, so only the first click counts.
        camera.GetComponent<SpriteTouch>().onClick.AddListener(OnCameraClick);
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        SendMsg(new PlayAudioMsg("1 - We need to fix this real quick", AudioPlayTag.Once));
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_1));
        SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.Once));
        tool1Scene.SetActive(true);
        for (int i = 0; i < tool1sps.Length; i++)
        {
            tool1sps[i].DOColor(new Color(1, 1, 1, 1), 0.5f);
        }

        // Starts the tool chain. OnToolComplete maps finished tools to the next messages: 1 sends
        // 1 and 2, 2 sends 1, 3 sends 1 and 4, and 4 sets goOn.
        SendMsg(new ToolActionMsg( 1));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        tool1sps = tool1Scene.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < tool1sps.Length; i++)
        {
            tool1sps[i].DOFade(0, 0.8f);
        }

        camera_Step2.gameObject.SetActive(true);
        tool1ps.Stop();
        // The 1 s wait outlasts the 0.8 s fade, so the scene is hidden only after it is fully
        // transparent.
        yield return new WaitForSeconds(1f);
        tool1Scene.SetActive(false);

        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_3));
        light.GetComponent<BoxCollider2D>().enabled = true;
        // Of the two callbacks passed to the panel, the first re-enables the light's collider so
        // it can be tapped again, and the second sets goOn.
        light.GetComponent<SpriteTouch>().onClick.AddListener(() => {

            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once));
            SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_3));
            light.GetComponent<BoxCollider2D>().enabled = false;
            PanelBase.OpenPanel<Lv4Tool5Panel>("Lv4Tool5Panel", PanelLayer.Front ,0,null, new UnityAction(()=> {
                light.GetComponent<BoxCollider2D>().enabled = true;
            }), new UnityAction(()=> {
                goOn = true;
            }));

        });
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // The base light sprite is hidden and its child New is shown at full alpha.
        light.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        light.transform.Find("New").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

        yield return new WaitForSeconds(1f);
        SpriteRenderer[] sps = camera.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sps.Length; i++)
        {
            sps[i].DOFade(0, 0.8f);
        }

        yield return new WaitForSeconds(1f);
        SendMsg(new PlayAudioMsg("10 - cheese!!",AudioPlayTag.Once));
        Tool1UI.GetComponent<SpriteRenderer>().DOFade(1, 0.8f);
        yield return megan.DOLocalMoveX(0, 0.5f).WaitForCompletion();
        yield return new WaitForSeconds(1f);
        SendMsg(new PlayAudioMsg("Shot", AudioPlayTag.Once));
        EDScene.SetActive(true);
        SpriteRenderer[] edsps = EDScene.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < edsps.Length; i++)
        {
            edsps[i].color= new Color(1, 1, 1, 0);
            edsps[i].DOColor(new Color(1, 1, 1, 1), 0.5f) ;
        }
        yield return new WaitForSeconds(1f);
        SendMsg(new PlayAudioMsg("picture", AudioPlayTag.Once));
        Resume.transform.DOLocalMoveX(0, 0.5f);
        // RotateMode.FastBeyond360 keeps the 1080° target as three full turns, where a plain
        // rotate would reduce it to no turn.
        yield return Resume.transform.DOLocalRotate(new Vector3(0,0,1080),0.5f, RotateMode.FastBeyond360).WaitForCompletion();
        yield return new WaitForSeconds(1f);
        // The stamp starts offset and enlarged to 1.6, then shrinks to unit scale over 0.6 s.
        approved.transform.localPosition = new Vector3(1, -3);
        approved.transform.localScale= new Vector3(1.6f,1.6f,1);
        SendMsg(new PlayAudioMsg("stamp", AudioPlayTag.Once));
        yield return approved.transform.DOScale(Vector3.one ,0.6f).WaitForCompletion();
        yield return new WaitForSeconds(1.5f);
        goOn = false;
        SendMsg(new PlayAudioMsg("particles2", AudioPlayTag.Once));
        ps.Play();

        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Tips, 0, null, new UnityAction(()=> {
        goOn = true;
        }));
        // Waits for the reward panel's callback before marking the level complete and loading
        // MapScene through LoadingPanel.
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        LvManager.LvComplete(3, 4);
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel");
    }

    protected override void OnToolComplete(int toolIndex)
    {

        // Indexes other than 1 to 4 only reach the log line.
        if (toolIndex == 1)
        {
            SendMsg(new ToolActionMsg( 1));
            SendMsg(new ToolActionMsg(2));
        }
        else if (toolIndex == 2)
        {
            SendMsg(new ToolActionMsg( 1));
        }
        else if (toolIndex == 3)
        {
            SendMsg(new ToolActionMsg(1));
            SendMsg(new ToolActionMsg(4));
        }
        else if (toolIndex == 4)
        {
            goOn = true;
        }
        Debug.Log("Compelte_Tool" + toolIndex);
    }

    /// <summary>
    /// Unsubscribes and disables the collider so a second tap cannot set goOn during a later stage.
    /// </summary>
    public void OnCameraClick()
    {
        goOn=true;
        camera.GetComponent<BoxCollider2D>().enabled = false;
        camera.GetComponent<SpriteTouch>().onClick.RemoveListener(OnCameraClick);
    }
}

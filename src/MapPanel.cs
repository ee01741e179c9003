/*
 * Runs the level-select map. Start finds seven level buttons and the move points, places the
 * character at the saved level and locks buttons beyond progress; MapStartAction later pops the
 * buttons in and unlocks a newly reached level. A level click walks the character point by point
 * through CharacterMoveToLv and CharacterTag.SimpleMove, which call each other until the target is
 * reached, then StartAciton zooms the camera onto the button, loads that level's scene and saves
 * its index. characterIsActing blocks new clicks for that whole span.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MapPanel : PanelBase
{
    public bool DebugMode;
    public Transform movePointParent;
    public Canvas uiCanvas;
    public Native2DLayerScaler bgScale;
    public Particle2DUGUI ps;
    public ParticleSystem ps_2;

    public UIBehaivour characterUB;
    UIBehaivour mapShop;

    private CharacterTag _characterTag;
    private CharacterTag characterTag
    {
        get
        {
            if (_characterTag == null)
            {
                _characterTag = characterUB.GetComponent<CharacterTag>();
            }
            return _characterTag;
        }
    }

    List<UIBehaivour> lvBtn;
    List<MapScene_LvImage> movePoint;

    /// <summary>
    /// Set on the first accepted level click and cleared in StartAciton once the scene load has
    /// begun, so clicks during the walk and zoom are ignored.
    /// </summary>
    bool characterIsActing = false;

    Dictionary<int, string> lvIndexTOSceneName;

    void Start()
    {
        InitPanel();
        // Runs after InitPanel because it reads lvBtn, movePoint and characterUB, which InitPanel
        // fills.
        InitMapState();
    }

    private void InitMapState()
    {
        lvIndexTOSceneName = new Dictionary<int, string>();
        lvIndexTOSceneName.Add(0, "Lv1Scene_STM0005");
        lvIndexTOSceneName.Add(1, "Lv2Scene_STM0005");
        lvIndexTOSceneName.Add(2, "Lv3Scene_STM0005");
        lvIndexTOSceneName.Add(3, "Lv4Scene_STM0005");
        lvIndexTOSceneName.Add(4, "Lv5Scene_STM0005");
        lvIndexTOSceneName.Add(5, "Lv6Scene_STM0005");
        lvIndexTOSceneName.Add(6, "Lv7Scene_STM0005");
        uiCanvas.renderMode = RenderMode.WorldSpace;

        if (DebugMode)
        {
            LvManager.ResetLv();
        }

        int currentLv = LvManager.GetCurSceneIndex();

        // The indexer throws KeyNotFoundException if the saved index lies outside 0 to 6.
        string nextSceneName = lvIndexTOSceneName[currentLv];

        // Null if no move point carries this lvIndex, in which case the next line throws.
        Transform playerPostion = GetPointTransformWithLvIndex(currentLv);

        characterTag.transform.position = playerPostion.position;
        characterTag.currIndex = currentLv;

        int maxIndex = LvManager.GetCurProgressSceneIndex();

        // Levels past the progress index stay locked, and the progress level itself is also locked
        // while IsNewLv is true until MapStartAction unlocks it after its particle; with progress
        // 3 and a new level, buttons 3 to 6 are locked.
        foreach (var btn in lvBtn)
        {
            int lvIndex = btn.GetComponent<MapScene_LvImage>().lvIndex;

            if (maxIndex < lvIndex)
            {
                btn.SetButtonInteractable(false);
            }
            if (maxIndex == lvIndex && LvManager.IsNewLv())
            {
                btn.SetButtonInteractable(false);
            }
        }


        // Buttons start at zero scale so MapStartAction can pop them up one by one.
        for (int i = 0; i < lvBtn.Count; i++)
        {
            lvBtn[i].SetScaleZero(true);
        }
    }

    private void InitPanel()
    {
        mapShop = GetUIBehaivorByName("Map_Shop");
        characterUB = GetUIBehaivorByName("CharacterTag");

        lvBtn = new List<UIBehaivour>();
        movePoint = new List<MapScene_LvImage>();

        // Looks up LvIma_1 to LvIma_7; each button's lvIndex comes from its MapScene_LvImage, not
        // from this loop.
        for (int i = 1; i <= 7; i++)
        {
            lvBtn.Add(GetUIBehaivorByName("LvIma_" + i.ToString()));
        }

        foreach (var btn in lvBtn)
        {
            btn.AddButtonListener(OnLvBtnClick);
        }
        // CharacterMoveToLv indexes this list by currIndex, so the order of children under
        // movePointParent has to match their lvIndex.
        movePoint.AddRange(movePointParent.GetComponentsInChildren<MapScene_LvImage>());
        if (mapShop != null)
        {
            mapShop.AddButtonListener(() =>
            {
                PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);
            });
        }
    }

    IEnumerator MapStartAction()
    {
        characterTag.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < lvBtn.Count; i++)
        {
            SendMsg(new PlayAudioMsg("drop", AudioPlayTag.None));
            yield return lvBtn[i].TransformScaleAction(0.7f);
        }
        SendMsg(new PlayAudioMsg("lv",AudioPlayTag.None ));
        yield return characterTag.transform.DOScale(1, 0.5f).WaitForCompletion();
        yield return new WaitForSeconds(0.5f);

        if (LvManager.IsNewLv())
        {
            int maxLv = LvManager.GetCurProgressSceneIndex();

            foreach (var btn in lvBtn)
            {
                if (btn.GetComponent<MapScene_LvImage>().lvIndex == maxLv)
                {
                    Particle2DUGUI ins = Instantiate(ps, btn.transform);
                    ins.gameObject.SetActive(true);
                    ins.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                    btn.GetComponent<UIBehaivour>().SetButtonInteractable(true);
                    ins.GetComponent<Particle2DUGUI>().Play();
                    SendMsg(new PlayAudioMsg("particles2",AudioPlayTag.Once, false, 1f));
                }
            }
        }
    }

    private void OnLvBtnClick(MonoBehaviour btn)
    {
        if (characterIsActing)
        {
            return;
        }
        characterIsActing = true;
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f));

        int lvIndex = btn.GetComponent<MapScene_LvImage>().lvIndex;

        CharacterMoveToLv(lvIndex, btn, OnCharacterMoveActionComplete);
    }

    void OnCharacterMoveActionComplete(int lvIndex, MonoBehaviour btn)
    {
        StartCoroutine(StartAciton(lvIndex, btn));
    }

    IEnumerator StartAciton(int lvIndex, MonoBehaviour btn)
    {
        bgScale.enabled = false;
        // The zoom must finish on the clicked button before the scene load starts.
        yield return ScaleToPoint(btn.transform.position, 2.7f, 1f);
        yield return new WaitForSeconds(1f);

        string nextSceneName = lvIndexTOSceneName[lvIndex];
        LoadScene.LoadSceneStart(nextSceneName, "LoadingPanel");

        characterIsActing = false;

        // Stores the chosen level under CurSceneIndex and flushes PlayerPrefs.
        PlayerPrefs.SetInt("CurSceneIndex", lvIndex);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Walks one neighbouring point per call: SimpleMove hands this method back as its completion,
    /// so each finished step re-enters here with the updated currIndex. From index 1 to 3: step to
    /// movePoint[1].nextPoint, currIndex becomes 2, re-enter, step to point 3, re-enter, indices
    /// now match, so onComplete runs and the arrival particle plays. Clicking the current level
    /// goes straight to that branch with no movement.
    /// </summary>
    private void CharacterMoveToLv(int lvIndex, MonoBehaviour btn, UnityAction<int, MonoBehaviour> onComplete)
    {
        if (characterTag.currIndex == lvIndex)
        {
            if (onComplete != null)
            {
                onComplete(lvIndex, btn);
            }

            SendMsg(new PlayAudioMsg("particles2", AudioPlayTag.Once, false, 1f));
            ParticleSystem ins = Instantiate(ps_2, characterTag.transform);
            ins.gameObject.SetActive(true);
            ins.transform.localScale = Vector3.one;
            ins.transform.localPosition = Vector3.zero;
            ins.Play();
            return;
        }

        MapScene_LvImage midPoint = null;

        if (characterTag.currIndex > lvIndex)
        {
            midPoint = movePoint[characterTag.currIndex].lastPoint;
        }
        else if (characterTag.currIndex < lvIndex)
        {
            midPoint = movePoint[characterTag.currIndex].nextPoint;
        }


        characterTag.SimpleMove(midPoint.GetComponent<RectTransform>().anchoredPosition, midPoint.lvIndex, lvIndex, btn, CharacterMoveToLv, onComplete);
    }

    IEnumerator ScaleToPoint(Vector2 worldPos, float size, float duration)
    {
        Camera camera = Camera.main;
        // DOMove is not awaited but shares the zoom's duration, so both end together; the Vector2
        // becomes a Vector3 with z set to 0.
        camera.transform.DOMove(worldPos, duration);
        yield return camera.DOOrthoSize(size, duration).WaitForCompletion();
    }

    private Transform GetPointTransformWithLvIndex(int lvIndex)
    {
        // First match wins; returns null when no point has the index.
        for (int i = 0; i < movePoint.Count; i++)
        {
            if (movePoint[i].lvIndex == lvIndex)
            {
                return movePoint[i].transform;
            }
        }
        return null;
    }

    public void LvStart()
    {
        StartCoroutine(MapStartAction());
    }

    void Update()
    {
        // Pressing A starts the map intro sequence.
        if (Input.GetKeyDown(KeyCode.A))
        {
            LvStart();
        }
    }
}

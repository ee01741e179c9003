/*
 * Shows the selected character's card, animates it in and out, and plays that character's voice
 * clip. Character 0 sees a Continue button straight away. Other characters see a locked button
 * whose unlock leads to the level scene, and its lock listener swaps it for Continue. The card
 * sprite comes from preloaded data keyed by the index as text. audioNum remembers the last voice
 * clip, so every exit path can stop it.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class StoryCardPanel : PanelBase
{
    private UIBehaivour GFFBtn;
    private UIBehaivour ContinueBtn;
    private GameObject cardGO;
    /// <summary>
    /// Looked up on first use and cached.
    /// </summary>
    private GameObject Card
    {
        get
        {
            if (cardGO == null)
            {
                cardGO = GetUIBehaivorByName("Card").gameObject;
            }
            return cardGO;
        }
    }
    private AudioNumber audioNum;
    void Start()
    {
        GetUIBehaivorByName("CloseBtn").AddButtonListener(Close);
        GFFBtn = GetUIBehaivorByName("GFFBtn");
        GFFBtn.AddButtonListener(OnGFFButtonClick);
        GFFBtn.AddLockListener(OnUnlock);
        ContinueBtn = GetUIBehaivorByName("ContinueBtn");
        ContinueBtn.AddButtonListener(ChangeScene);
        // Button visibility depends on CharacterIndex as stored when the panel starts; only index
        // 0 skips the lock.
        if (GlobalData.GetInt("CharacterIndex") == 0)
        {
            GFFBtn.gameObject.SetActive(false);
            ContinueBtn.gameObject.SetActive(true);
        }
        else
        {
            GFFBtn.gameObject.SetActive(true);
            ContinueBtn.gameObject.SetActive(false);
        }
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        int index = GlobalData.GetInt("CharacterIndex");
        // The key is the index as text, so character 2 uses the key 2.
        Sprite picture = PreloadingData.GetPreLoadingData_Sprite(index.ToString());
        Card.GetComponent<Image>().sprite = picture ;
    }

    /// <summary>
    /// Opening: a temporary CanvasGroup fades the panel in over 0.3 s while the card sits at zero
    /// scale. The card then pops to the panel's scale plus 0.1 on x and y and back, in 0.2 s steps,
    /// so (1,1,1) goes to (1.1,1.1,1) and back. Only after that does the voice clip play, and the
    /// group is removed after 0.1 s. The target scale is taken from the panel's transform, not the
    /// card's.
    /// </summary>
    protected override void OnShowed()
    {
        Vector3 scale = transform.localScale;
        Card.transform.localScale = Vector3.zero;
        CanvasGroup cav = gameObject.AddComponent<CanvasGroup>();
        cav.alpha = 0;
        cav.blocksRaycasts = true;
        cav.DOFade(1, 0.3f).OnComplete(() =>
          {
              SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_041));
              Card.transform.DOScale(scale + new Vector3(0.1f, 0.1f), 0.2f).OnComplete(() =>
              {
                  Card.transform.DOScale(scale, 0.2f).OnComplete(() =>
                  {
                      PlaySound();
                      Destroy(cav, 0.1f);
                  });
              });
          });
    }

    /// <summary>
    /// Closing reverses the opening: it stops the voice, pops the card up by 0.1, shrinks it to
    /// zero, fades a new CanvasGroup out over 0.15 s, then deactivates the panel, restores the card
    /// scale and destroys the panel. The scale is captured before the tweens so it can be restored.
    /// </summary>
    protected override void OnClosed()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_040));
        StopSound();
        Vector3 scale = Card.transform.localScale;
        Vector3 tarScale = scale + new Vector3(0.1f, 0.1f);
        Card.transform.DOScale(tarScale, 0.2f).OnComplete(() =>
        {
            Card.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
            {
                CanvasGroup cav = gameObject.AddComponent<CanvasGroup>();
                cav.alpha = 1;
                cav.blocksRaycasts = true;
                cav.DOFade(0, 0.15f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    Card.transform.localScale = scale;
                    Destroy(transform.gameObject);
                });
            });
        });
    }

    private void OnUnlock()
    {
        StopSound();
        GFFBtn.gameObject.SetActive(false);
        ContinueBtn.gameObject.SetActive(true);
    }

    protected void ChangeScene()
    {
        StopSound();
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044));
        LoadScene.LoadSceneStart("Lv0Scene", "LoadingPanel", 0.5f, null, null, null);
    }

    /// <summary>
    /// UnLock is given ChangeScene as its callback.
    /// </summary>
    protected void OnGFFButtonClick()
    {
        GFFBtn.UnLock(ChangeScene);
        StopSound();
    }

    /// <summary>
    /// Maps characters 0 to 5 onto six voice clips; any other index leaves audioNum at its previous
    /// value, so that clip plays again.
    /// </summary>
    private void PlaySound()
    {
        switch (GlobalData.GetInt("CharacterIndex"))
        {
            case 0:
                audioNum = AudioNumber.PlaySoundEffect_047;
                break;
            case 1:
                audioNum = AudioNumber.PlaySoundEffect_048;
                break;
            case 2:
                audioNum = AudioNumber.PlaySoundEffect_049;
                break;
            case 3:
                audioNum = AudioNumber.PlaySoundEffect_050;
                break;
            case 4:
                audioNum = AudioNumber.PlaySoundEffect_051;
                break;
            case 5:
                audioNum = AudioNumber.PlaySoundEffect_052;
                break;
        }
        SendMsg(new PlayAudioMsg(audioNum, AudioPlayTag.Once));
    }

    /// <summary>
    /// Stops whatever clip audioNum holds, which is still its default value if no clip has been
    /// played yet.
    /// </summary>
    private void StopSound()
    {
        SendMsg(new StopAudioMsg(audioNum));
    }

}

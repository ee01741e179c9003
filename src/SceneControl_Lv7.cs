/*
 * Scripts level 7: after clearing the text, loading the dialogue lines in parallel, waiting for
 * the preface panel to close and running base.LvStart, it plays five lines as a call. Each line's
 * audio clip is fetched by message, its text is typed into Lv7Text over the clip's length, and the
 * coroutine waits out that length, with 0.5 s between lines. A fade to black, the map scene load
 * and the completion record end the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SceneControl_Lv7 : LvBase {

   bool goOn;

    public Text Lv7Text;
    public Image black;

    LinesReader lines;

    protected override IEnumerator LvStart()
    {
        Lv7Text.text = string.Empty;

        StartCoroutine(
       XMLReadHelper.ReadLinesOfXml(
           "CharacterLines_XML",
           reader => {
               lines = reader;
           }
    )
           );

        PanelBase.OpenPanel<PrefacePanel>(
               "PrefacePanel",
               PanelLayer.Tips,
               0,
               new UnityEngine.Events.UnityAction(() => { }),
               () => {
                   goOn = true;
               });
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return base.LvStart();
        //-------------------------------------------------------------------------------------
        // 通话部分
        yield return new WaitForSeconds(0.1f);

        float time = 0f;
        yield return new WaitForSeconds(0.1f);

        string[] aName = lines.GetAudioName(66);
        // msg1.clip is read right after SendMsg, so the receiver is expected to fill it
        // synchronously; only the first name from GetAudioName is used.
        GetAudioClipMsg msg1 = new GetAudioClipMsg(aName[0]);
        SendMsg(msg1);
        time = msg1.clip.length;

        Lv7Text.text = string.Empty;
        // DOText types the line out over the clip's length, so text and audio finish together; the
        // wait below matches it, plus 0.5 s before the next line.
        Lv7Text.DOText(lines.GetLines(66), time);

        yield return new WaitForSeconds(msg1.clip.length);

        yield return new WaitForSeconds(0.5f);

        aName = lines.GetAudioName(67);
        msg1 = new GetAudioClipMsg(aName[0]);
        SendMsg(msg1);
        time = msg1.clip.length;


        Lv7Text.text = string.Empty;
        Lv7Text.DOText(lines.GetLines(67), time);


        yield return new WaitForSeconds(msg1.clip.length);

        yield return new WaitForSeconds(0.5f);

        aName = lines.GetAudioName(68);
        msg1 = new GetAudioClipMsg(aName[0]);
        SendMsg(msg1);
        time = msg1.clip.length;


        Lv7Text.text = string.Empty;
        Lv7Text.DOText(lines.GetLines(68), time);


        yield return new WaitForSeconds(msg1.clip.length);

        yield return new WaitForSeconds(0.5f);

        aName = lines.GetAudioName(72);
        msg1 = new GetAudioClipMsg(aName[0]);
        SendMsg(msg1);
        time = msg1.clip.length;


        Lv7Text.text = string.Empty;
        Lv7Text.DOText(lines.GetLines(72), time);


        yield return new WaitForSeconds(msg1.clip.length);

        yield return new WaitForSeconds(0.5f);

        aName = lines.GetAudioName(73);
        msg1 = new GetAudioClipMsg(aName[0]);
        SendMsg(msg1);
        time = msg1.clip.length;


        Lv7Text.text = string.Empty;
        Lv7Text.DOText(lines.GetLines(73), time);


        yield return new WaitForSeconds(msg1.clip.length);



        //-------------------------------------------------------------------------------------
        // 后记
        yield return new WaitForSeconds(1.0f);

        // The screen fades fully black before the map scene load and the completion record.
        yield return  black.DOFade(1, 1f).WaitForCompletion();
        yield return new WaitForSeconds(0.5f);
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel");
        LvManager.LvComplete(6, 1);
    }


}

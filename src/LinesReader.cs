/*
 * Stores dialogue lines by integer index, each with its text and audio clip names, and can request
 * playback of a line's clips through MsgCenter when the line is fetched. Lines are filled by
 * SetLines, which XMLReadHelper calls for each element of a Lines section, and are read back by
 * GetLines or GetAudioName.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinesReader
{
    private Dictionary<int,LinesInfo> lines_Dict;

    public LinesReader ()
    {
        lines_Dict = new Dictionary<int, LinesInfo> ();
    }

    /// <summary>
    /// Setting an index that already exists replaces its text and audio names instead of throwing.
    /// </summary>
    public void SetLines (int index, string text, string[] audioName)
    {
        LinesInfo info = new LinesInfo ();
        info.text = text;
        info.audioName = audioName;
        if (!lines_Dict.ContainsKey (index)) {
            lines_Dict.Add (index, info);
        } else {
            lines_Dict [index] = info;
        }
    }

    /// <summary>
    /// Audio is requested before the text is returned. A missing index logs a warning, plays
    /// nothing and returns an empty string.
    /// </summary>
    public string GetLines (int index, bool playAudio = true, AudioCallBack callBack = null)
    {
        if (lines_Dict.ContainsKey (index)) {
            if (playAudio) {
                PlayAudio (index, callBack);
            }
            return lines_Dict [index].text;
        }
        Debug.LogWarning ("Not Find Lines -- " + index);
        return string.Empty;
    }

    public string GetLines (int index, AudioCallBack callBack)
    {
        return GetLines (index, true, callBack);
    }

    public string[] GetAudioName(int index)
    {
        if (lines_Dict.ContainsKey (index)) {
            return lines_Dict [index].audioName;
        }
        return null;
    }

    /// <summary>
    /// Callers must check that the index exists first. With two or more names, only the first two
    /// play, in sequence: the second starts from the first clip's completion callback, so the
    /// caller's callback is attached to the second clip only.
    /// </summary>
    protected void PlayAudio (int index, AudioCallBack callBack = null)
    {
        if (lines_Dict [index].audioName.Length == 1) {
            MsgCenter.Instance.SendToMsg (new PlayAudioMsg (lines_Dict [index].audioName [0], callBack));
        } else if (lines_Dict [index].audioName.Length == 0) {
            return;
        } else {
            AudioCallBack twoCallback = new AudioCallBack ();
            twoCallback.onCompelte += (int id) => {
                MsgCenter.Instance.SendToMsg (new PlayAudioMsg (lines_Dict [index].audioName [1], callBack));
            };
            MsgCenter.Instance.SendToMsg (new PlayAudioMsg (lines_Dict [index].audioName [0], twoCallback));
        }
    }
}

public class LinesInfo
{
    public string text;
    public string[] audioName;
}

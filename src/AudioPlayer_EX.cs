/*
 * Plays clips looked up by clip name in response to registered messages. Start registers the
 * message IDs, and Init fills an AudioInfoDictionary with effect, music and voice clips, each
 * given an ID. A Common Start message then starts the configured music. Once plays reuse one child
 * source per clip, while other plays get a throwaway child source destroyed a second after the
 * clip ends. When a play carries an AudioCallBack, a coroutine polls the source each frame and
 * reports start, progress and completion with the clip's ID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AudioPlayer_EX : AudioBase
{

    public AudioClip[] effectClips;
    public AudioClip[] bgmClips;
    public AudioClip[] linesClips;

    public string autoPlayBGM;

    /// <summary>
    /// Keyed by the hash of each clip's name; holds each clip's ID, its Once source and its latest
    /// callback.
    /// </summary>
    AudioInfoDictionary audioInfoDict;

    /// <summary>
    /// Exists only when music clips were assigned; without it PlayBGM does nothing.
    /// </summary>
    AudioSource BGMAudioSource;

    private bool _isMute = false;
    public bool isMute
    {
        get
        {
            return _isMute;
        }
        set
        {
            if (_isMute == value)
                return;
            else
                _isMute = value;

            // The null checks let the flag be set before Init has created the music source and the
            // dictionary.
            if (BGMAudioSource != null)
                BGMAudioSource.mute = _isMute;

            if (audioInfoDict == null)
                return;

            foreach (KeyValuePair<int, AudioInfo_EX> item in audioInfoDict)
            {
                if (item.Value.currAudioSource != null)
                    item.Value.currAudioSource.mute = _isMute;
            }

            // The throwaway sources of non-Once plays are children of this object.
            foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
                source.mute = _isMute;
        }
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            case (ushort)Msg_Audio.PlayAudio:
                // Direct cast, and only messages with a name are played, so number-only
                // PlayAudioMsg requests are ignored here.
                PlayAudioMsg playAudioMsg = (PlayAudioMsg)tmpMsg;
                bool onlyThisPlay = playAudioMsg.playTag == AudioPlayTag.Once ? true : false;//单例播放

                if (!string.IsNullOrEmpty(playAudioMsg.audioname))
                    PlaySource(playAudioMsg.audioname, onlyThisPlay, playAudioMsg.volume, playAudioMsg.loop, callBack: playAudioMsg.callBack);
                break;

            case (ushort)Msg_Audio.StopAudio:
                StopAudioMsg stopMsg = tmpMsg as StopAudioMsg;
                // A name takes priority; a StopAudioMsg built from an AudioNumber has neither a
                // name nor an ID set, so it reaches StopSource with ID 0.
                if (!string.IsNullOrEmpty(stopMsg.audioName))
                    StopSource(stopMsg.audioName);
                else
                    StopSource(stopMsg.audioID);
                break;
            case (ushort)UIMsgID.Audio_SetMute:
                SetMuteMsg muteSetMsg = (SetMuteMsg)tmpMsg;
                isMute = muteSetMsg.isMute;
                break;
            case (ushort)UIMsgID.Audio_GetMute:
                GetMuteMsg muteGetMsg = (GetMuteMsg)tmpMsg;
                muteGetMsg.isMute = isMute;
                break;
            case (ushort)Msg_Audio.PlayBGM:
                PlayBGMMsg playBGMMsg = (PlayBGMMsg)tmpMsg;
                PlayBGM(playBGMMsg.BGMName);
                break;
            case (ushort)Msg_Common.Init:
                AudioInit();
                break;
            case (ushort)Msg_Common.Start:
                AudioStart();
                break;
            case (ushort)Msg_Audio.GetAudioClip:
                GetAudioClipMsg getAudioClipMsg = (GetAudioClipMsg)tmpMsg;
                // For an unknown name the message's clip stays null.
                if (audioInfoDict.ContainsKey(getAudioClipMsg.infoName))
                {
                    getAudioClipMsg.clip = GetClip(getAudioClipMsg.infoName);
                }
                break;
            default:
                break;
        }
    }

    protected void Start()
    {
        msgIDs = new ushort[] {
            (ushort)Msg_Audio.PlayAudio,
            (ushort)Msg_Audio.StopAudio,
            (ushort)Msg_Audio.CheckPlay,
            (ushort)UIMsgID.Audio_SetMute,
            (ushort)UIMsgID.Audio_GetMute,
			(ushort)Msg_Audio.PlayBGM,
			(ushort)Msg_Common.Init,
			(ushort)Msg_Common.Start,
			(ushort)Msg_Audio.GetAudioClip,
           };

        RegistSelf(this, msgIDs);

        Init();
    }

    void Init()
    {
        // Looping music source, created only when there are music clips; playOnAwake is off, so
        // nothing plays until PlayBGM.
        if (bgmClips != null && bgmClips.Length > 0)
        {
            BGMAudioSource = GetAndAddComponent<AudioSource>();
            BGMAudioSource.playOnAwake = false;
            BGMAudioSource.loop = true;
            BGMAudioSource.Stop();
        }

        audioInfoDict = new AudioInfoDictionary();

        // Registration order is effects, music, voice; a later clip with the same name replaces
        // the earlier entry and gets a new ID.
        if (effectClips != null)
            foreach (AudioClip item in effectClips)
            {
                audioInfoDict.AddClip(item);
            }

        if (bgmClips != null)
            foreach (AudioClip item in bgmClips)
            {
                audioInfoDict.AddClip(item);
            }

        if (linesClips != null)
            foreach (AudioClip item in linesClips)
            {
                audioInfoDict.AddClip(item);
            }

        // Set after the sources exist so the setter can push the flag to them; AudioOpen 0 means
        // muted, and false needs no work because it is the starting value.
        isMute = GlobalData.GetInt("AudioOpen") == 0;
    }

    void AudioInit()
    {
    }

    void AudioStart()
    {
        if (!string.IsNullOrEmpty(autoPlayBGM))
        {
            PlayBGM(autoPlayBGM);
        }
    }

    AudioClip GetClip(string name)
    {
        // Throws KeyNotFoundException for an unknown name, so callers check ContainsKey first.
        return audioInfoDict[name].audioClip;
    }

    /// <summary>
    /// Unknown, null or empty names do nothing.
    /// </summary>
    void PlaySource(string name, bool onlyThisPlay = true, float volume = 1f, bool loop = false, bool breakBefore = false, AudioCallBack callBack = null)
    {
        if (!audioInfoDict.ContainsKey(name))
            return;
        if (onlyThisPlay)
        {
            // The per-clip source is created on first use and kept for later Once plays of the
            // same clip.
            if (audioInfoDict[name].currAudioSource == null)
            {
                audioInfoDict[name].currAudioSource = CreateNewAudioSourceWithGameObject(audioInfoDict[name].audioID.ToString());
            }

            // A clip that is still playing is stopped and restarted only when breakBefore is true;
            // otherwise the request is dropped.
            if (audioInfoDict[name].currAudioSource.isPlaying)
            {
                if (breakBefore)
                {
                    audioInfoDict[name].currAudioSource.Stop();
                }
                else
                {
                    return;
                }
            }

            audioInfoDict[name].currAudioSource.clip = audioInfoDict[name].audioClip;
            audioInfoDict[name].currAudioSource.mute = isMute;
            audioInfoDict[name].currAudioSource.volume = volume;
            audioInfoDict[name].currAudioSource.loop = loop;
            // Replaces any earlier callback stored for this clip.
            audioInfoDict[name].callBack = callBack;
            audioInfoDict[name].currAudioSource.Play();

            if (callBack != null)
            {
                // backAudioIndex runs synchronously, before the monitoring coroutine starts.
                if (callBack.backAudioIndex != null)
                    callBack.backAudioIndex(audioInfoDict[name].audioID, audioInfoDict[name].audioClip);
                StartCoroutine(ListenCallBack(audioInfoDict[name].currAudioSource, audioInfoDict[name].callBack, audioInfoDict[name].audioID));
            }
        }
        else
        {
            // Each non-Once play gets its own source, so the same clip can overlap itself; loop is
            // not applied on this path.
            AudioSource tmpAuSource = CreateNewAudioSourceWithGameObject(audioInfoDict[name].audioID.ToString() + " - complex");
            tmpAuSource.clip = audioInfoDict[name].audioClip;
            tmpAuSource.mute = isMute;
            tmpAuSource.volume = volume;
            tmpAuSource.Play();

            if (callBack != null)
            {
                if (callBack.backAudioIndex != null)
                    callBack.backAudioIndex(audioInfoDict[name].audioID, audioInfoDict[name].audioClip);
                StartCoroutine(ListenCallBack(tmpAuSource, callBack, audioInfoDict[name].audioID));
            }
            // Destroyed one second after the clip's length, e.g. 4 seconds for a 3-second clip.
            // The source is never stored, so StopSource cannot reach it.
            Destroy(tmpAuSource.gameObject, tmpAuSource.clip.length + 1);
        }
    }

    void PlayBGM(string name)
    {
        if (this.BGMAudioSource == null) return;
        if (!audioInfoDict.ContainsKey(name))
            return;

        this.BGMAudioSource.clip = audioInfoDict[name].audioClip;
        // Music volume is fixed at 0.25 and looping comes from Init; Play restarts the source with
        // the new clip.
        this.BGMAudioSource.volume = 0.25f;
        this.BGMAudioSource.Play();
    }

    void StopSource(string name)
    {
        if (!audioInfoDict.ContainsKey(name))
            return;

        // Only the Once source is stopped; throwaway sources of the same clip keep playing.
        if (audioInfoDict[name].currAudioSource != null)
            audioInfoDict[name].currAudioSource.Stop();

    }

    void StopSource(int id)
    {
        // Linear search over all entries by ID.
        AudioInfo_EX tmpInfo = audioInfoDict.GetInfoFromID(id);
        if (tmpInfo != null && tmpInfo.currAudioSource != null)
            tmpInfo.currAudioSource.Stop();
    }

    AudioSource CreateNewAudioSourceWithGameObject(string name = "")
    {
        GameObject soundGO = new GameObject("[EffectSource]-SoundID : " + name);
        AudioSource source = soundGO.AddComponent<AudioSource>();
        soundGO.transform.SetParent(transform);

        return source;
    }

    IEnumerator ListenCallBack(AudioSource source, AudioCallBack callBack, int audioID)
    {
        // onStart fires at once, since StartCoroutine runs the body up to its first yield before
        // returning.
        if (source != null && callBack != null)
        {
            if (callBack.onStart != null)
                callBack.onStart(audioID);
            while (source.isPlaying)
            {
                if (callBack.onUpdate != null)
                    callBack.onUpdate(audioID, source.time / source.clip.length, source.time);
                // Waits roughly one frame between checks.
                yield return new WaitForSeconds(Time.deltaTime);
            }
            // Fires once isPlaying turns false, which also happens after Stop.
            if (callBack.onCompelte != null)
                callBack.onCompelte(audioID);
        }
    }
}

public class AudioCallBack
{
    /// <summary>
    /// Receives the clip's ID and the clip as soon as playback begins.
    /// </summary>
    public UnityAction<int, AudioClip> backAudioIndex;
    public UnityAction<int> onStart;
    public UnityAction<int, float, float> onUpdate;
    public UnityAction<int> onCompelte;
}

public class AudioInfo_EX
{
    public int audioID;
    public AudioClip audioClip;
    public AudioSource currAudioSource;
    /// <summary>
    /// Latest callback passed for a Once play of this clip.
    /// </summary>
    public AudioCallBack callBack;
}

public class PlayBGMMsg : MsgBase
{
    public string BGMName;

    public PlayBGMMsg(string BGMName)
    {
        this.msgID = (ushort)Msg_Audio.PlayBGM;
        this.BGMName = BGMName;
    }
}

public class GetAudioClipMsg : MsgBase
{
    public string infoName;
    public AudioClip clip;
    public GetAudioClipMsg(string infoName)
    {
        this.msgID = (ushort)Msg_Audio.GetAudioClip;
        this.infoName = infoName;
    }
}

public class AudioInfoDictionary : Dictionary<int, AudioInfo_EX>
{
    static int IDCount = 0;
    /// <summary>
    /// String keys become their hash codes, so two names with the same hash share one entry; the
    /// getter throws for a missing name.
    /// </summary>
    public AudioInfo_EX this[string key]
    {
        get
        {
            return this[key.GetHashCode()];
        }
        set
        {
            if (this.ContainsKey(key.GetHashCode()))
            {
                this[key.GetHashCode()] = value;
            }
            else
            {
                Add(key.GetHashCode(), value);
            }
        }
    }
    public void AddClip(AudioClip clip)
    {
        // An empty inspector slot is skipped.
        if (clip == null) return;
        // Stored first and then filled through the getter, which returns the same object.
        this[clip.name] = new AudioInfo_EX();
        this[clip.name].audioID = DistributionID();
        this[clip.name].audioClip = clip;
    }

    /// <summary>
    /// Null or empty names count as absent instead of throwing.
    /// </summary>
    public bool ContainsKey(string key)
    {
        if (string.IsNullOrEmpty(key) == true)
            return false;

        return ContainsKey(key.GetHashCode());
    }

    public AudioInfo_EX GetInfoFromID(int id)
    {
        foreach (var item in this)
        {
            if (item.Value.audioID == id)
                return item.Value;
        }

        return null;
    }

    /// <summary>
    /// IDCount is static, so IDs keep counting across all dictionaries; at int.MaxValue the counter
    /// wraps to int.MinValue.
    /// </summary>
    private int DistributionID()
    {
        if (IDCount == int.MaxValue)
            IDCount = int.MinValue;
        return IDCount++;
    }
}

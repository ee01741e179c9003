/*
 * Plays music and sound effects chosen by AudioNumber in response to registered messages. Start
 * registers the message IDs, builds the clip lookup tables and starts the opening music 3.5
 * seconds later; ProcessEvent then dispatches play, stop and mute messages. Numbers at or above
 * PlayMiuse_001 go to the single BGM source. Lower numbers are effects, played either on a
 * dedicated child source per number kept in onceAudioDict or on a growing pool of child sources.
 * All these sources share one mute flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AudioPlayer : AudioBase
{
    /// <summary>
    /// Static, so play IDs keep counting across every AudioPlayer; each Once play takes the next
    /// value.
    /// </summary>
    static int IDCount = 0;

    public AudioClip[] linesClips;  //语言音频


    public AudioClip[] EffectClips; //系统音频

    public AudioClip[] BGMClips;    //BGM音频

    public AudioNumber beginBGM = AudioNumber.PlayMiuse_001;   //游戏起始背景声

    private bool _isMute = false;
    /// <summary>
    /// Setting the flag pushes it at once to the BGM source and every Once source; pooled effect
    /// sources receive it on their next play. The setter needs onceAudioDict, which Start creates
    /// before Init first sets this.
    /// </summary>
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

            audioSource.mute = _isMute;

            foreach (KeyValuePair<AudioNumber, AudioInfo> item in onceAudioDict)
            {
                item.Value.source.mute = _isMute;
            }
        }
    }

    AudioSource audioSource;
    /// <summary>
    /// One reusable source per effect number for Once plays, filled on first use.
    /// </summary>
    Dictionary<AudioNumber, AudioInfo> onceAudioDict;
    /// <summary>
    /// Pool of effect sources for non-Once plays: an idle one is reused, otherwise a new one is
    /// added, and nothing here removes entries.
    /// </summary>
    List<AudioSource> normalAudioDict;

    /// <summary>
    /// Maps AudioNumber to clip for both music and effects; the number range decides which playback
    /// path is used.
    /// </summary>
    Dictionary<AudioNumber, AudioClip> audioClipsDict;
    Dictionary<string, AudioClip> linesClipsDict;


    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            // PlayAudio messages can carry either a PlayAudioMsg or a PlayLinesMsg, so the type is
            // tested before dispatch.
            case (ushort)Msg_Audio.PlayAudio:
                PlayAudioMsg playMsg = tmpMsg as PlayAudioMsg;
                if (playMsg != null)
                    PlayAudio(tmpMsg);
                else
                {
                    PlayLinesMsg linesMsg = tmpMsg as PlayLinesMsg;
                    if (linesMsg != null)
                        PlayLines(linesMsg.linesName, linesMsg.breakBefore);
                }
                break;
            case (ushort)Msg_Audio.StopAudio:
                StopAudio(tmpMsg);
                break;
            case (ushort)UIMsgID.Audio_SetMute:
                // Direct cast: a message with this ID but of another type throws
                // InvalidCastException.
                SetMuteMsg muteSetMsg = (SetMuteMsg)tmpMsg;
                isMute = muteSetMsg.isMute;
                break;
            case (ushort)UIMsgID.Audio_GetMute:
                // The answer is written back into the message object, so the sender reads isMute
                // after sending.
                GetMuteMsg muteGetMsg = (GetMuteMsg)tmpMsg;
                muteGetMsg.isMute = isMute;
                break;
            default:
                break;
        }
    }

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        audioSource = GetAndAddComponent<AudioSource>();

        linesClipsDict = new Dictionary<string, AudioClip>();
        audioClipsDict = new Dictionary<AudioNumber, AudioClip>();
        onceAudioDict = new Dictionary<AudioNumber, AudioInfo>();
        normalAudioDict = new List<AudioSource>();

        // Stored in the inherited msgIDs so OnDestroy unregisters the same IDs.
        msgIDs = new ushort[] {
            (ushort)Msg_Audio.PlayAudio,
            (ushort)Msg_Audio.StopAudio,
            (ushort)Msg_Audio.CheckPlay,
            (ushort)UIMsgID.Audio_SetMute,
            (ushort)UIMsgID.Audio_GetMute,
        };

        RegistSelf(this, msgIDs);

        // Runs after the dictionaries exist, since setting isMute iterates onceAudioDict.
        Init();
    }

    void Init()
    {
        // A stored AudioOpen of 0 means muted; any other value means unmuted.
        isMute = GlobalData.GetInt("AudioOpen") == 0 ? true : false;

        InitAudioClips();

        StartCoroutine(LatePlayBGM());
    }

    IEnumerator LatePlayBGM()
    {
        // After the fixed delay beginBGM plays looping; if no clip was mapped to it, nothing
        // plays.
        yield return new WaitForSeconds(3.5f);
        PlayBGM(beginBGM, true);
    }

    void InitAudioClips()
    {
        if (BGMClips != null)
        {
            // Clip i is mapped to PlayMiuse_001 + i, so the third BGM clip gets PlayMiuse_001 + 2.
            // Music is mapped before effects.
            for (int i = 0, num = (int)AudioNumber.PlayMiuse_001; i < BGMClips.Length; i++, num++)
                audioClipsDict.Add((AudioNumber)num, BGMClips[i]);
        }

        if (EffectClips != null)
        {
            for (int i = 0, num = (int)AudioNumber.PlaySoundEffect_001; i < EffectClips.Length; i++, num++)
            {
                audioClipsDict.Add((AudioNumber)num, EffectClips[i]);
                // Warns when this effect took the last number below PlayMiuse_001; one more effect
                // would get a music number, and Dictionary.Add throws ArgumentException if a BGM
                // clip already holds it.
                if ((AudioNumber)(num + 1) == AudioNumber.PlayMiuse_001)
                    Debug.LogWarning("SoundEffect OutSize!");
            }
        }

        if (linesClips != null)
        {
            for (int i = 0; i < linesClips.Length; i++)
            {
                // Duplicate clip names make Add throw ArgumentException.
                linesClipsDict.Add(linesClips[i].name, linesClips[i]);
            }
        }
    }

    void PlayAudio(MsgBase msg)
    {
        PlayAudioMsg playMsg = (PlayAudioMsg)msg;
        // Unknown numbers are ignored; known ones are split by range into music and effects.
        if (audioClipsDict.ContainsKey(playMsg.audioNumber))
        {
            if ((int)playMsg.audioNumber >= (int)AudioNumber.PlayMiuse_001)
            {
                PlayBGM(playMsg);
            }
            else
            {
                PlaySoundEffect(playMsg);
            }
        }
    }

    void PlayBGM(PlayAudioMsg msg)
    {
        // Indexes directly because PlayAudio already checked the key.
        PlayBGM(audioClipsDict[msg.audioNumber], msg.loop);
    }

    /// <summary>
    /// Checks range and key itself because LatePlayBGM calls it with no prior check.
    /// </summary>
    void PlayBGM(AudioNumber bgmNum, bool loop)
    {
        if ((int)bgmNum >= (int)AudioNumber.PlayMiuse_001 && audioClipsDict.ContainsKey(bgmNum))
        {
            PlayBGM(audioClipsDict[bgmNum], loop);
        }
    }

    void PlayBGM(AudioClip clip, bool loop)
    {
        // Only one music clip plays at a time: the current one is stopped and replaced.
        if (audioSource.isPlaying)
            audioSource.Stop();

        audioSource.clip = clip;
        audioSource.loop = loop;

        audioSource.mute = isMute;

        audioSource.Play();
    }

    void PlaySoundEffect(PlayAudioMsg msg)
    {
        // A Once request is ignored while that number's dedicated source is still playing;
        // otherwise the source is created on first use and restarted with the message's loop and
        // volume.
        if (msg.playTag == AudioPlayTag.Once)
        {
            if (onceAudioDict.ContainsKey(msg.audioNumber) && onceAudioDict[msg.audioNumber].source.isPlaying)
                return;
            else
            {
                // A null placeholder is added first and filled below, so an entry that is present
                // but null is filled too.
                if (!onceAudioDict.ContainsKey(msg.audioNumber))
                    onceAudioDict.Add(msg.audioNumber, null);

                if (onceAudioDict[msg.audioNumber] == null)
                {
                    onceAudioDict[msg.audioNumber] = new AudioInfo();
                    onceAudioDict[msg.audioNumber].source = CreateNewAudioSourceWithGameObject(IDCount.ToString());
                }

                AudioInfo info = onceAudioDict[msg.audioNumber];
                info.clip = audioClipsDict[msg.audioNumber];
                // IDCount is read before the increment below, so with IDCount at 4 the name shows
                // ID 4 followed by the number's name.
                info.source.gameObject.name = "[EffectSource]-SoundID : " + IDCount + " " + msg.audioNumber.ToString();
                info.AudioID = IDCount++;
                info.number = msg.audioNumber;
                info.source.clip = info.clip;
                info.source.mute = isMute;
                info.source.loop = msg.loop;
                info.source.volume = msg.volume;
                info.source.Play();
            }
        }
        else
        {
            // The pooled path applies neither the message's loop nor its volume.
            PlaySoundEffect(msg.audioNumber);
        }
    }

    void PlayLines(string lines, bool breakBefore = true)
    {
    }

    void PlaySoundEffect(AudioNumber num)
    {
        // Rejects music numbers and numbers with no clip.
        if ((int)num < (int)AudioNumber.PlayMiuse_001 && audioClipsDict.ContainsKey(num))
        {
            PlaySoundEffect(audioClipsDict[num]);
        }
    }

    void PlaySoundEffect(AudioClip clip)
    {
        AudioSource source = GetLeisureAudioSource();
        source.clip = clip;
        source.mute = isMute;
        source.Play();
    }

    AudioSource GetLeisureAudioSource()
    {
        // Returns the first idle source in list order; only when all are busy is one created, e.g.
        // with three sources all playing, a fourth is added.
        if (normalAudioDict.Count > 0)
            for (int i = 0; i < normalAudioDict.Count; i++)
            {
                if (!normalAudioDict[i].isPlaying)
                    return normalAudioDict[i];
            }

        AudioSource source = CreateNewAudioSourceWithGameObject();
        normalAudioDict.Add(source);

        return source;
    }

    AudioSource CreateNewAudioSourceWithGameObject(string name = "")
    {
        GameObject soundGO = new GameObject("[EffectSource]-SoundID : " + name);
        AudioSource source = soundGO.AddComponent<AudioSource>();
        // Parented to this object, so these sources are destroyed along with the player's
        // GameObject.
        soundGO.transform.SetParent(transform);

        return source;
    }

    void StopAudio(MsgBase msg)
    {
        StopAudioMsg stopMsg = msg as StopAudioMsg;
        // Only dedicated Once sources can be stopped by number; pooled effects and the music
        // source are not reached.
        if (onceAudioDict.ContainsKey(stopMsg.audioNumber) && onceAudioDict[stopMsg.audioNumber].source.isPlaying)
            onceAudioDict[stopMsg.audioNumber].source.Stop();
    }

    /// <summary>
    /// Returns null for a number without a clip.
    /// </summary>
    AudioClip GetClip(AudioNumber num)
    {
        if (audioClipsDict.ContainsKey(num))
            return audioClipsDict[num];
        return null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}

/// <summary>
/// Holds the dedicated source of one Once effect number and the ID of its latest play.
/// </summary>
public class AudioInfo
{
    public int AudioID;
    public AudioNumber number;
    public AudioClip clip;
    public AudioSource source;
}

//play audio message
public class PlayAudioMsg : MsgBase
{
    public AudioNumber audioNumber;
    public bool loop;
    public bool useAudioClip;
    public AudioPlayTag playTag;
    public float volume;

    /// <summary>
    /// Set only by the name-based constructors, which leave audioNumber at its default;
    /// AudioPlayer_EX plays by this name.
    /// </summary>
    public string audioname;
    public AudioCallBack callBack;


    /// <summary>
    /// Number-based form read by AudioPlayer; defaults are Once, no loop and full volume.
    /// </summary>
    public PlayAudioMsg(AudioNumber audioNumber, AudioPlayTag playTag = AudioPlayTag.Once, bool loop = false, float volume = 1)
    {
        msgID = (ushort)Msg_Audio.PlayAudio;
        this.audioNumber = audioNumber;
        this.loop = loop;
        this.playTag = playTag;
        this.volume = volume;
    }
    public PlayAudioMsg(string audioName, AudioPlayTag playTag = AudioPlayTag.Once, bool loop = false, float volume = 1, AudioCallBack callBack = null)
    {
        msgID = (ushort)Msg_Audio.PlayAudio;
        this.loop = loop;
        this.playTag = playTag;
        this.volume = volume;
        this.audioname = audioName;
        this.callBack = callBack;
    }

    /// <summary>
    /// Same as the previous constructor with its defaults, taking only the name and callback.
    /// </summary>
    public PlayAudioMsg(string audioName, AudioCallBack callBack)
    {
        msgID = (ushort)Msg_Audio.PlayAudio;
        this.loop = false;
        this.playTag = AudioPlayTag.Once;
        this.volume = 1f;
        this.audioname = audioName;
        this.callBack = callBack;
    }
}

//播放结束的回调
public class PlayAudioEndBackMsg : MsgBase
{
    public AudioNumber audioNumber;

    /// <summary>
    /// The caller supplies the message ID.
    /// </summary>
    public PlayAudioEndBackMsg(ushort msgID, AudioNumber audioNumber)
    {
        this.msgID = msgID;
        this.audioNumber = audioNumber;
    }
}

public class PlayLinesMsg : MsgBase
{
    public string linesName;
    public bool breakBefore;

    public PlayLinesMsg(string linesName, bool breakBefore = true)
    {
        this.linesName = linesName;
        this.breakBefore = breakBefore;
    }
}


//stop audio message
public class StopAudioMsg : MsgBase
{
    /// <summary>
    /// Each constructor sets just one of these three keys; AudioPlayer reads only audioNumber,
    /// while AudioPlayer_EX tries audioName and otherwise uses audioID.
    /// </summary>
    public AudioNumber audioNumber;
    public string audioName;
    public int audioID;

    public StopAudioMsg(AudioNumber audioNumber)
    {
        msgID = (ushort)Msg_Audio.StopAudio;
        this.audioNumber = audioNumber;
    }

    public StopAudioMsg(string audioName)
    {
        msgID = (ushort)Msg_Audio.StopAudio;
        this.audioName = audioName;
    }

    public StopAudioMsg(int audioID)
    {
        msgID = (ushort)Msg_Audio.StopAudio;
        this.audioID = audioID;
    }
}

//get effect source message
public class GetEffectSource : MsgBase
{
    public AudioClip backClip;
    public AudioNumber num;

    public GetEffectSource(ushort msgID, AudioNumber num)
    {
        this.msgID = msgID;
        this.num = num;
    }
}

//Mute
public class SetMuteMsg : MsgBase
{
    public bool isMute;
    public SetMuteMsg(bool isMute)
    {
        msgID = (ushort)UIMsgID.Audio_SetMute;
        this.isMute = isMute;
    }
}

public class GetMuteMsg : MsgBase
{
    /// <summary>
    /// Filled in by the handler and read by the sender after sending.
    /// </summary>
    public bool isMute;

    public GetMuteMsg()
    {
        msgID = (ushort)UIMsgID.Audio_GetMute;
    }
}

/*
 * Singleton audio manager: Awake publishes the instance that AudioBase uses, and SendMsg handles
 * messages addressed to the audio manager here while forwarding all others to MsgCenter.
 */
using UnityEngine;

public class AudiosManager : ManagerBase
{
    static AudiosManager instance;

    AudioPlayer audioPlayer;

    public static AudiosManager Instance { get { return instance; } }


    private void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.AudioManager)
            ProcessEvent(msg);
        else
            MsgCenter.Instance.SendToMsg(msg);
    }


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


}

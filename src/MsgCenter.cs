/*
 * Central message router that also sets up the managers and keeps one persistent instance. On its
 * first Awake it becomes Instance, adds UIManager to its own GameObject, and makes sure a named
 * GameObject exists for each other manager, all kept across scene loads. SendToMsg forwards each
 * message to the Instance of the manager named by its GetManager value. A later copy rebinds
 * UIManager and destroys itself, so Instance stays the first one.
 */
using UnityEngine;

public class MsgCenter : MonoBehaviour
{
    /// <summary>
    /// Stays null until the first Awake runs, so Instance cannot be used before then.
    /// </summary>
    private static MsgCenter instance = null;
    private static int id;

    public MsgCenter ()
    {
    }


    public static MsgCenter  Instance {
        get {
            return instance;
        }
    }

    public void SendToMsg (MsgBase Msg)
    {
        AnasysisMsg (Msg);
    }

    /// <summary>
    /// GameManager messages, and any manager ID without a case, are dropped without being
    /// delivered.
    /// </summary>
    private void AnasysisMsg (MsgBase msg)
    {
        switch (msg.GetManager ()) {
        case ManagerID.GameManager:
            break;
        case ManagerID.UImanager:
            UIManager.Instance.SendMsg (msg);
            break;
        case ManagerID.NetManager:
            NetManager.Instance.SendMsg (msg);
            break;
        case ManagerID.AssetManager:
            AssetManager.Instance.SendMsg (msg);
            break;
        case ManagerID.PlayerManager:
            PlayerManager.Instance.SendMsg (msg);
            break;
        case ManagerID.CharacterManager:
            CharacterManager.Instance.SendMsg (msg);
            break;
        case ManagerID.AudioManager:
            AudiosManager.Instance.SendMsg (msg);
            break;
        case ManagerID.DataManager:
            DataManager.Instance.SendMsg (msg);
            break;
        case ManagerID.LockManager:
            LockManager.Instance.SendMsg (msg);
            break;
        }
    }

    void Awake ()
    {
        // The static counter numbers every copy in creation order, so the second copy gets " - 1"
        // appended to its name.
        this.name += " - " + id;
        id++;
        if (instance != null) {
            ReBindManager ();
            Destroy (this.gameObject);
            return;
        }
        instance = this;
        InitAssetManager ();
        this.gameObject.AddComponent<UIManager> ();
        InitNetManager ();
        InitPlayerManager ();
        InitCharacterManager ();
        InitAudioManager ();
        InitDataManager ();
        InitLockManager ();
        DontDestroyOnLoad (this.gameObject);
    }

    void Start ()
    {
    }

    private void InitDataManager ()
    {
        CheckAndCreateManagerGameObject<DataManager> ("[DataManager]");
    }

    private void InitAudioManager ()
    {
        CheckAndCreateManagerGameObject<AudiosManager> ("[AudioManager]");
    }

    private void InitAssetManager ()
    {
        CheckAndCreateManagerGameObject<AssetManager> ("[AssetManager]");
    }

    private void InitNetManager ()
    {
        CheckAndCreateManagerGameObject<NetManager> ("[NetManager]");
    }

    private void InitPlayerManager ()
    {
        CheckAndCreateManagerGameObject<PlayerManager> ("[PlayerManager]");
    }

    private void InitCharacterManager ()
    {
        CheckAndCreateManagerGameObject<CharacterManager> ("[CharacterManager]");
    }

    private void InitLockManager ()
    {
        CheckAndCreateManagerGameObject<LockManager> ("[LockManager]");
    }

    /// <summary>
    /// A GameObject that already exists under this name is reused without adding T, so GetComponent
    /// returns whatever T it already has, or null. Newly created ones are marked to survive scene
    /// loads.
    /// </summary>
    private T CheckAndCreateManagerGameObject<T> (string managerName) where T : ManagerBase
    {
        GameObject auGO = GameObject.Find (managerName);
        if (auGO == null) {
            auGO = new GameObject (managerName);
            DontDestroyOnLoad (auGO);
            auGO.AddComponent<T> ();
        }
        return auGO.GetComponent<T> ();
    }

    void OnDestroy ()
    {
    }

    private void ReBindManager ()
    {
        UIManager.Instance.ReBind ();
    }
}

using System.Collections.Generic;

/// <summary>
/// Keeps one EventNode chain per message ID and delivers a message to its chain at once. The table is
/// made on first use, because subclasses declare their own Awake.
/// </summary>
public class ManagerBase : MonoBase
{
    private Dictionary<ushort, EventNode> eventTree;

    private Dictionary<ushort, EventNode> EventTree
    {
        get
        {
            if (eventTree == null)
                eventTree = new Dictionary<ushort, EventNode>();
            return eventTree;
        }
    }

    public void RegistMsg(MonoBase mono, params ushort[] msgs)
    {
        for (int i = 0; i < msgs.Length; i++)
        {
            EventNode node;
            if (!EventTree.TryGetValue(msgs[i], out node))
            {
                EventTree[msgs[i]] = new EventNode(mono);
                continue;
            }
            while (true)
            {
                if (node.data == mono)
                    break;
                if (node.nextNode == null)
                {
                    node.nextNode = new EventNode(mono);
                    break;
                }
                node = node.nextNode;
            }
        }
    }

    public void UnRegistMsg(MonoBase mono, params ushort[] msgs)
    {
        for (int i = 0; i < msgs.Length; i++)
        {
            EventNode node, prev = null;
            EventTree.TryGetValue(msgs[i], out node);
            for (; node != null; prev = node, node = node.nextNode)
            {
                if (!ReferenceEquals(node.data, mono))
                    continue;
                if (prev != null)
                    prev.nextNode = node.nextNode;
                else if (node.nextNode != null)
                    EventTree[msgs[i]] = node.nextNode;
                else
                    EventTree.Remove(msgs[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Runs every live receiver of msg.msgID before returning. The chain is copied first, so a
    /// receiver may register or unregister while it is called.
    /// </summary>
    public override void ProcessEvent(MsgBase msg)
    {
        EventNode node;
        if (!EventTree.TryGetValue(msg.msgID, out node))
            return;
        List<MonoBase> receivers = new List<MonoBase>();
        for (; node != null; node = node.nextNode)
            receivers.Add(node.data);
        for (int i = 0; i < receivers.Count; i++)
        {
            if (receivers[i] != null)
                receivers[i].ProcessEvent(msg);
        }
    }
}

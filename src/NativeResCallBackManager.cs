/*
 * Keeps, for each bundle name, a linked chain of callback nodes that are appended in order and
 * later run or disposed as a whole.
 */
using System.Collections.Generic;
using UnityEngine;

public class NativeResCallBackManager
{
    private Dictionary<string, NativeResCallBackNode> manager;

    public NativeResCallBackManager()
    {
        manager = new Dictionary<string, NativeResCallBackNode>();
    }

    public void AddBundle(string bundle, NativeResCallBackNode node)
    {
        // A new node goes to the end of the bundle's chain; every existing node is walked to find
        // it.
        if (manager.ContainsKey(bundle))
        {
            NativeResCallBackNode tailNode = manager[bundle];
            while (tailNode.nextNode != null)
            {
                tailNode = tailNode.nextNode;
            }
            tailNode.nextNode = node;
        }
        else
        {
            manager.Add(bundle, node);
        }
    }

    public void Dispose(string bundleName)
    {
        if (manager.ContainsKey(bundleName))
        {
            NativeResCallBackNode disposeNode = manager[bundleName];
            while (disposeNode != null)
            {
                // The next link is read before disposing, so disposal cannot break the walk.
                NativeResCallBackNode tmpNode = disposeNode;
                disposeNode = disposeNode.nextNode;
                tmpNode.Dispose();
            }
            manager.Remove(bundleName);
        }
    }

    public void CallBackRes(string bundleName)
    {
        if (manager.ContainsKey(bundleName))
        {
            NativeResCallBackNode node = manager[bundleName];
            Debug.Log("返回资源" + bundleName);
            // Runs each node's callback in insertion order and passes the node itself; the chain
            // stays registered until Dispose, and a bundle name with no chain does nothing.
            do
            {
                node.callBack(node);
                node = node.nextNode;
            } while (node != null);
        }
    }
}

/*
 * Singly linked list node holding one MonoBase, created with no successor.
 */
using UnityEngine;

public class EventNode
{
    public MonoBase data;
    public EventNode nextNode;

    public EventNode(MonoBase Mono)
    {
        data = Mono;
        nextNode = null;
    }
}

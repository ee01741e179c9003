using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs one of the given actions, chosen uniformly, before returning.
/// </summary>
public static class RandomHelp
{
    public static void CallRandomAction(params UnityAction[] actions)
    {
        actions[Random.Range(0, actions.Length)]();
    }
}

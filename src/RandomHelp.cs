using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs one of the given actions, chosen uniformly, before returning.
/// </summary>
public static class RandomHelp
{
    public static void CallRandomAction(params UnityAction[] actions)
    {
        if (actions == null || actions.Length == 0)
            return;
        UnityAction action = actions[Random.Range(0, actions.Length)];
        if (action != null)
            action();
    }
}

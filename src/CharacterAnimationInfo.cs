using UnityEngine.Events;

/// <summary>
/// One entry of the "CharacterAnimation" XML section: the level, tool and other index it is for,
/// and the animation actions it runs.
/// </summary>
public class CharacterAnimationInfo
{
    public int lvIndex;
    public int toolIndex;
    public int otherIndex;

    public UnityAction[] animationAction;

    /// <summary>
    /// nums holds 1-based indexes into src given as strings, so "3" maps to src[2].
    /// </summary>
    public void InitAnimationAction(UnityAction[] src, string[] nums)
    {
        animationAction = new UnityAction[nums.Length];

        for (int i = 0; i < nums.Length; i++)
        {
            animationAction[i] = src[int.Parse(nums[i]) - 1];
        }
    }
}

/// <summary>
/// Once: one reusable source per clip, repeat requests ignored while it plays. None: a pooled source.
/// </summary>
public enum AudioPlayTag
{
    None,
    Once
}

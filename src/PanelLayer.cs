/// <summary>
/// Panel parents, from back to front. Tips is the top-most (pop-ups, store, preface).
/// </summary>
public enum PanelLayer
{
    Normal,
    Front,
    Tips
}

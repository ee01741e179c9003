/// <summary>
/// Panel parents, from back to front. Tips is the top-most (pop-ups, store, preface).
/// </summary>
public enum PanelLayer
{
    Back,
    Normal,
    Front,
    Tips
}

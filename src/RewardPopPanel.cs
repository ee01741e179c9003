/// <summary>
/// The end-of-level reward. "CloseBtn" closes it, which runs the close callback the level waits for.
/// </summary>
public class RewardPopPanel : PopPanelBase
{
    void Start()
    {
        ListenButton("CloseBtn", Close);
    }
}

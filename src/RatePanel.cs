/// <summary>
/// The rate-us pop-up ("RateUsPanel_Why"). initParams[0], if any, runs once it is shown; "CloseBtn"
/// closes it.
/// </summary>
public class RatePanel : PopPanelBase
{
    void Start()
    {
        ListenButton("CloseBtn", Close);
    }
}

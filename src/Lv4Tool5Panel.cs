/// <summary>
/// Lv4 light puzzle. initParams: [1] close callback (lets the light be tapped again), run when "CloseBtn" closes it;
/// [2] completion, run by "CompleteBtn", which closes the panel without the close callback: a fixed light is not reopened.
/// </summary>
public class Lv4Tool5Panel : Lv4Tool2Panel
{
    protected new void Start()
    {
        base.Start();
        ListenButton("CloseBtn", Close);
    }

    protected override void OnCompleteClick()
    {
        closeCallBack = null;
        base.OnCompleteClick();
    }
}

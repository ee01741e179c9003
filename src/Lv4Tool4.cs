/// <summary>
/// Lv4 tool 4: the last step of the camera repair. The ToolActionMsg(4) sent once the screws are
/// back in completes the repair as mission 4, which lets the level go on.
/// </summary>
public class Lv4Tool4 : ActionToolCharacter
{
    protected override void OnToolActionCall(params object[] objs)
    {
        SendMsg(new SceneCharacter_AddMissionPointMsg(4, 1));
    }
}

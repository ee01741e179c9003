using UnityEngine.Events;

/// <summary>
/// Lv2 step 4: hands the table setting the level's callback; once the sixteen pieces are on their
/// blocks it sends mission 4 and calls it.
/// </summary>
public class Lv2Tool4 : ActionToolCharacter
{
    public Lv2Tool4Tableware tableware;

    protected override void OnToolActionCall(params object[] objs)
    {
        UnityAction onComplete = objs[0] as UnityAction;
        tableware.Step2Action(() =>
        {
            SendMsg(new SceneCharacter_AddMissionPointMsg(4, 1));
            onComplete();
        });
    }
}

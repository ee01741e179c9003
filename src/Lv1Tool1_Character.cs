/*
 * A hover target that opens the Lv1Pop_Tool1 combing popup once and passes it two callbacks. One
 * callback clears the open flag. The other callback disables the collider, hides Tool1, swaps
 * back1 for back2, sends ToolActionMsg(6) and mission point 1, and plays the particles.
 */
using UnityEngine;
using UnityEngine.Events;

public class Lv1Tool1_Character : TiggerCharacter
{
    bool panelIsOpen;
    public GameObject Tool1;
    public GameObject back1;
    public GameObject back2;
    public Particle2DSystem ps;
    protected override void OnCharacterHover(MsgBase msg)
    {
        // Hover messages keep arriving every frame, and this flag keeps more copies of the popup
        // from opening while one is shown.
        if (!panelIsOpen)
        {
            panelIsOpen = true;
            PanelBase.OpenPanel<Lv1Pop_Tool1>("Lv1Pop_Tool1", PanelLayer.Tips, 0, null,
                new UnityAction(() =>
                {
                    panelIsOpen = false;
                }),
                new UnityAction(() =>
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                    Tool1.SetActive(false);
                    back2.SetActive(true);
                    back1.SetActive(false);
                    SendMsg(new ToolActionMsg(6));
                    SendMsg(new SceneCharacter_AddMissionPointMsg(1,this.transform,1));
                    ps.Play();
                }));
        }
    }
}

/*
 * Opens the rate panel only while the RatePanel flag is 1; the panel's callback sets the flag to
 * 2, so later calls skip it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ShowRateUsPanel : MonoBehaviour
{
    public ShowRateUsPanel()
    {
    }

    public void ShowRatePanel()
    {
        StartCoroutine(LateShow());
    }

    /// <summary>
    /// The check runs before the first yield, in the same frame that ShowRatePanel is called.
    /// </summary>
    IEnumerator LateShow()
    {
        if (GlobalData.GetInt("RatePanel") == 1)
        {
            PanelBase.OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips, 0, new UnityAction[] { () => {
                GlobalData.SetInt("RatePanel", 2);
            } });
        }
        yield return 0;
    }
}

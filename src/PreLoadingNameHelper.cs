/*
 * Supplies fixed string keys for preloaded tip assets. The level-0 names are constants. Each
 * level-1 name instead appends the stored CharacterIndex plus one, read on every access, so the
 * key follows the current character choice: CharacterIndex 0 gives Lv1FoamTips_1 and 2 gives
 * Lv1FoamTips_3. The Lv1Lady_ properties return keys whose prefixes differ from their property
 * names, so callers should go through the property rather than build the key themselves.
 */
using UnityEngine;

public class PreLoadingNameHelper
{
    #region 教程主角的名字
    public static string Lv0CaptainTips
    {
        get
        {
            return "Lv0CaptainTips";
        }
    }
    #endregion

    #region 变装者的名字

    public static string Lv0ZombieTips
    {
        get
        {
            return "Lv0ZombieTips";
        }
    }

    public static string Lv0VampireTips
    {
        get
        {
            return "Lv0VampireTips";
        }
    }

    public static string Lv0FrankensteinTips
    {
        get
        {
            return "Lv0FrankensteinTips";
        }
    }

    public static string Lv0MermaidTips
    {
        get
        {
            return "Lv0MermaidTips";
        }
    }

    public static string Lv0WitchTips
    {
        get
        {
            return "Lv0WitchTips";
        }
    }
    #endregion

    #region man

    //剪指甲 
    //绘图人的3种不同的皮肤的名字
    public static string Lv1ScissorsTips
    {
        get
        {
            // The index is read on each access and not cached, so a name fetched before the
            // character changes goes stale, while the next read follows the new index.
            return "Lv1ScissorsTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //泡沫
    public static string Lv1FoamTips
    {
        get
        {
            return "Lv1FoamTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //剃须刀
    public static string Lv1ShaverTips
    {
        get
        {
            return "Lv1ShaverTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }

    }

    //剃毛刀
    public static string Lv1RazorTips
    {
        get
        {
            return "Lv1RazorTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //镊子
    public static string Lv1TweezersTips
    {
        get
        {
            return "Lv1TweezersTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //软膏
    public static string Lv1OintmentTips
    {
        get
        {
            return "Lv1OintmentTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //消毒喷剂
    public static string Lv1GerminalFoamTips
    {
        get
        {
            return "Lv1GerminalFoamTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }
    #endregion

    #region lady
    //眼霜
    //绘图人的3种不同的皮肤的名字
    public static string Lv1Lady_1
    {
        get
        {
            // The prefix Lv1Clear does not match the property name Lv1Lady_1; the link between
            // each lady property and its asset name exists only in these literals.
            return "Lv1ClearTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //亮光剂
    public static string Lv1Lady_2
    {
        get
        {
            return "Lv1StreamTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //眉笔
    public static string Lv1Lady_3
    {
        get
        {
            return "Lv1EyeBrowTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //粉刺针
    public static string Lv1Lady_4
    {
        get
        {
            return "Lv1AcneTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }

    }

    //粉扑
    public static string Lv1Lady_5
    {
        get
        {
            return "Lv1WhelkTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //面膜
    public static string Lv1Lady_6
    {
        get
        {
            return "Lv1MaskTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }

    //香水
    public static string Lv1Lady_7
    {
        get
        {
            return "Lv1PerfumeTips_" + (GlobalData.GetInt("CharacterIndex") + 1);
        }
    }
    #endregion

}

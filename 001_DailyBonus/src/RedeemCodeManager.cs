using System;
using ContainerCoreMain;
using DG.Tweening;
using TORVILOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Keeps at most one redeem popup; Show returns the existing popup while it is alive.
/// </summary>
public class RedeemCodeManager
{
    static GameObject s_RedeemObj = null;
    public static GameObject Show(bool isLandscape, Action<int> onRedeemUsed = null, Canvas renderCanvas = null, Transform tran = null)
    {
        // Unity's overloaded truth test means a destroyed object also counts as absent.
        if (s_RedeemObj)
        {
            return s_RedeemObj;
        }

        if (renderCanvas == null)
        {
            renderCanvas = UnityEngine.Object.FindObjectOfType<Canvas>();
        }

        var isChinese = WJChannelUtils.GetLanguageByChannel() == SystemLanguage.Chinese;
        var path = isLandscape ? "RedeemCodeL" : "RedeemCodeP";
        var item = Resources.Load<GameObject>(path);
        s_RedeemObj = UnityEngine.Object.Instantiate(item);
        RedeemCodeScript script = s_RedeemObj.GetComponent<RedeemCodeScript>();
        script.transform.SetParent(renderCanvas.transform);
        script.transform.localScale = Vector3.one;
        script.transform.localPosition = Vector3.zero;
        script.onRedeemUsed = onRedeemUsed;
        script.Show(isChinese, tran);
        return s_RedeemObj;
    }

    public static void Close()
    {
        if (!s_RedeemObj)
        {
            return;
        }
        // Closes the popup and forgets it, so the next Show builds a new one.
        s_RedeemObj.GetComponent<RedeemCodeScript>().Close();
        s_RedeemObj = null;
    }
}

/*
 * Opens one redeem-code popup at a time and hands a typed whole-number code to a callback.
 * RedeemCodeManager keeps the open popup in a static field, returns it again on repeated Show
 * calls and closes it through Close. RedeemCodeScript wires its confirm button when it starts and
 * closes itself after handing over a parsed code.
 */
using System;
using ContainerCoreMain;
using DG.Tweening;
using TORVILOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class RedeemCodeManager
{
    static GameObject s_RedeemObj = null;
    public static GameObject Show(bool isLandscape, Action<int> onRedeemUsed = null, Canvas renderCanvas = null, Transform tran = null)
    {
        // While a popup is held, the new callback, canvas and orientation are ignored and the
        // existing object is returned.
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
        var prefab = Resources.Load<GameObject>(path);
        s_RedeemObj = UnityEngine.Object.Instantiate(prefab);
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
        // Unity's bool check is false for a destroyed object, so a popup destroyed elsewhere makes
        // Close return early and lets Show build a new one.
        if (!s_RedeemObj)
        {
            return;
        }
        s_RedeemObj.GetComponent<RedeemCodeScript>().Close();
        s_RedeemObj = null;
    }
}

/// <summary>
/// Redeem-code popup: confirm hands the typed code to onRedeemUsed and closes. What a code grants is
/// the caller's business.
/// </summary>
public class RedeemCodeScript : BasePanel
{
    public Action<int> onRedeemUsed;
    public InputField codeInput;
    public Button confirmBtn;

    public void Show(bool isChinese, Transform tran = null)
    {
        mOrigin = tran;
        StartCoroutine(base.Open(tran));
    }

    protected override System.Collections.IEnumerator Start()
    {
        // Removing listeners first leaves exactly one confirm handler, whatever the prefab had
        // wired.
        confirmBtn.onClick.RemoveAllListeners();
        confirmBtn.onClick.AddListener(OnClickConfirm);
        return base.Start();
    }

    private void OnClickConfirm()
    {
        int code;
        // An empty code, or one that is not a whole number, only shakes the panel.
        if (!int.TryParse(codeInput.text, out code))
        {
            container.DOShakePosition(0.2f, new Vector3(30, 0), 50, 90);
            return;
        }
        // int.TryParse accepts a sign and leading zeros, so "0042" arrives as 42 and "-5" as -5.
        if (onRedeemUsed != null)
        {
            onRedeemUsed(code);
        }
        // The popup closes after a valid code whether or not a callback was set.
        Close();
    }
}

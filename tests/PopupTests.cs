/*
 * Opens the claim coin, parental gate and redeem code popups through their managers, clicks their
 * buttons by hierarchy path and checks their texts, animations and callbacks. Each popup scales
 * its container in over about a second, so tests run the engine before reading or clicking. A
 * closed popup is destroyed, and the Unity bool conversion then gives false.
 */
using System;
using System.Globalization;
using System.Linq;
using ContainerCoreMain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : SceneTest
{
    /// <summary>
    /// Path prefixes of each popup's container under UiRoot. A true first argument to Show gives
    /// the clone ending in L, and false gives the one ending in P.
    /// </summary>
    const string Claim = "UiRoot/ClaimCoinL(Clone)/Container/", Gate = "UiRoot/ParentControlL(Clone)/Container/", Redeem = "UiRoot/RedeemCodeL(Clone)/Container/";

    [Fact]
    public void ClaimCoinPlaysTheRewardVideoAndReportsTheUnlock()
    {
        int? played = null;
        var popup = ClaimCoinManager.Show(true, Resources.Load<Texture2D>("Coin/coin"), 50, r => played = r);
        Assert.Equal(UiRoot.transform, popup.transform.parent);
        Assert.Equal(Vector3.zero, popup.container.localScale);
        Engine.Run(1);
        Assert.Equal(Vector3.one, popup.container.localScale);
        Assert.Equal(new Vector2(64, 64), popup.coinIcon.rectTransform.sizeDelta);
        Assert.Equal(("+50", "Want more coins?", "Watch a video"), (popup.countText.text, popup.coinText.text, popup.btnText1.text));
        Assert.Equal(("ads", "f04"), (popup.videoIcon.texture.name, popup.getBtn.sprite.name));
        Assert.True(popup.getBtn.gameObject.activeSelf);
        // The close button stays at scale zero and reaches full size within two more seconds.
        Assert.Equal(Vector3.zero, popup.closeTextBtn.transform.localScale);

        Click(Claim + "BtnGet");
        Assert.Equal(1, played);
        // Printed collects the logged text, where the reward video call appears with its key.
        Assert.Contains("WJUtils.PlayGetFreeRewardVideo(claimCoinKey)", Printed);

        Engine.Run(2);
        Assert.Equal(Vector3.one, popup.closeTextBtn.transform.localScale);
        Click(Claim + "NoThanks");
        Engine.Run(1);
        Assert.False(popup);
    }

    [Fact]
    public void ClaimCoinWaitsForTheVideoInTheChannelLanguage()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        // With the video not ready, the button shows its not-ready text in gray, does not pulse
        // and ignores clicks. The zh-CN culture selects the _cn and _s_cn icons.
        WJUtils.RewardVideoReady = false;
        int? played = null;
        var popup = ClaimCoinManager.Show(false, Resources.Load<Texture2D>("Coin/coin"), 5, r => played = r);
        Engine.Run(1);
        Assert.Equal(("连接中...", "", "ads_s_cn", "f03"), (popup.btnText.text, popup.btnText1.text, popup.videoIcon.texture.name, popup.getBtn.sprite.name));
        Assert.Equal(new Color(73 / 255f, 73 / 255f, 73 / 255f), popup.btnText.color);
        var scale = popup.getBtn.transform.localScale;
        Engine.Run(0.2f);
        Assert.Equal(scale, popup.getBtn.transform.localScale);
        Click("UiRoot/ClaimCoinP(Clone)/Container/BtnGet");
        Assert.Null(played);

        WJUtils.RewardVideoReady = true;
        Engine.Run(0.2f);
        Assert.Equal(("观看视频", "ads_cn"), (popup.btnText1.text, popup.videoIcon.texture.name));
        Assert.NotEqual(scale, popup.getBtn.transform.localScale);
    }

    /// <summary>
    /// Turns each shown word back into its digit with a map built from I18N's NUM_0 to NUM_9 texts,
    /// so the words for 3, 7 and 1 give {3, 7, 1}. ToDictionary throws if two of those texts are
    /// equal.
    /// </summary>
    static int[] TargetDigits(ParentControlScript gate)
    {
        var words = Enumerable.Range(0, 10).ToDictionary(i => I18N.Get("NUM_" + i), i => i);
        return gate.targetTexts.text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => words[w]).ToArray();
    }

    [Fact]
    public void ParentalGateValidatesTheDigitsShownAsWords()
    {
        bool? validated = null;
        var gate = ParentControlManager.Show(true, ok => validated = ok);
        Engine.Run(1);
        Assert.Equal(("Parents only", "Tap these numbers to continue"), (gate.title1.text, gate.title2.text));
        var digits = TargetDigits(gate);
        foreach (var d in digits) Click(Gate + "Keys/" + d);
        Assert.Equal(string.Concat(digits), string.Concat(gate.displayText.Select(t => t.text)));
        Engine.Run(1);
        Assert.True(validated);
        Assert.False(gate);
    }

    [Fact]
    public void ParentalGateShakesAndClearsAWrongEntry()
    {
        bool? validated = null;
        var gate = ParentControlManager.Show(true, ok => validated = ok);
        Engine.Run(1);
        var digits = TargetDigits(gate);
        var start = gate.container.localPosition;
        // (digits[0] + 1) % 10 always differs from the first target digit (9 becomes 0), so the
        // entry is wrong while the other two digits are right.
        foreach (var d in new[] { (digits[0] + 1) % 10, digits[1], digits[2] }) Click(Gate + "Keys/" + d);
        // A short step catches the container mid-shake. After half a second it is back in place,
        // the display is empty, no callback has run, and the gate stays open for a correct retry.
        Engine.Step(0.05f);
        Assert.NotEqual(start, gate.container.localPosition);
        Engine.Run(0.5f);
        Assert.Equal(start, gate.container.localPosition);
        Assert.All(gate.displayText, t => Assert.Equal("", t.text));
        Assert.Null(validated);
        Assert.True(gate);

        foreach (var d in digits) Click(Gate + "Keys/" + d);
        Engine.Run(1);
        Assert.True(validated);
    }

    [Fact]
    public void RedeemCodeHandsTheCodeOnAndKeepsOnePopup()
    {
        int? used = null;
        var popup = RedeemCodeManager.Show(true, code => used = code);
        // A second Show while the popup is open returns the same object, and the first call's
        // callback is the one that later gets the code.
        Assert.Same(popup, RedeemCodeManager.Show(true));
        Engine.Run(1);
        (Redeem + "Input").FindByHierarchyPath().GetComponent<InputField>().text = "2024";
        Click(Redeem + "BtnConfirm");
        Assert.Equal(2024, used);
        Engine.Run(1);
        Assert.False(popup);

        var second = RedeemCodeManager.Show(false);
        Assert.NotSame(popup, second);
        RedeemCodeManager.Close();
        Engine.Run(1);
        Assert.False(second);
    }

    [Fact]
    public void RedeemCodeRejectsAnEmptyOrNonNumericCode()
    {
        int? used = null;
        var popup = RedeemCodeManager.Show(true, code => used = code);
        Engine.Run(1);
        var container = popup.GetComponent<RedeemCodeScript>().container;
        var input = (Redeem + "Input").FindByHierarchyPath().GetComponent<InputField>();
        // Both an empty and a non-numeric code move the container off zero within one step, and
        // neither reaches the callback.
        foreach (var code in new[] { "", "12a" })
        {
            input.text = code;
            Click(Redeem + "BtnConfirm");
            Engine.Step(0.05f);
            Assert.NotEqual(Vector3.zero, container.localPosition);
            Engine.Run(0.5f);
        }
        Assert.Null(used);
        Assert.True(popup);
        RedeemCodeManager.Close();
    }
}

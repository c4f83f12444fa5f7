/*
 * Shows a parent check that asks for three random digits, written out as words, to be tapped back
 * on number buttons. ParentControlManager loads the landscape or portrait prefab from Resources,
 * puts it under the given or first found canvas, stores the callback and opens it through
 * BasePanel. Once three digits are entered they are compared with the target: a match wraps
 * OnClosed so the success callback runs when the panel closes, and a miss shakes the panel and
 * resets the input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TORVILOR;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ContainerCoreMain;
using static ContainerCoreMain.Extensions;
public class ParentControlManager
{
    /// <summary>
    /// Each call instantiates a new panel; tran is handed on as the origin the panel opens from.
    /// </summary>
    public static ParentControlScript Show(bool isLandscape, Action<bool> onValidated = null, Canvas renderCanvas = null, Transform tran = null)
    {
        if (renderCanvas == null)
        {
            renderCanvas = UnityEngine.Object.FindObjectOfType<Canvas>();
        }

        var isChinese = WJChannelUtils.GetLanguageByChannel() == SystemLanguage.Chinese;
        var path = isLandscape ? "ParentControlL" : "ParentControlP";
        var prefab = Resources.Load<GameObject>(path);
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        ParentControlScript script = go.GetComponent<ParentControlScript>();
        script.transform.SetParent(renderCanvas.transform);
        script.transform.localScale = Vector3.one;
        script.transform.localPosition = Vector3.zero;
        script.OnValidated = onValidated;
        script.Show(isChinese, tran);
        return script;
    }
}


public class ParentControlScript : BasePanel
{
    public Action<bool> OnValidated;
    public Text title1;
    public Text title2;
    public Text[] displayText;
    public Graphic[] numBtns;
    public Text targetTexts;

    /// <summary>
    /// Three digits, each 0 to 9, chosen once in Start.
    /// </summary>
    int[] targetNums;
    /// <summary>
    /// -1 marks an empty slot, which GetDisplay shows as a space.
    /// </summary>
    int[] displayNums = new int[] { -1, -1, -1 };
    /// <summary>
    /// Index of the next slot to fill, 0 to 2; set back to 0 once the third digit is in.
    /// </summary>
    int clickCount = 0;

    public void Show(bool isChinese, Transform tran = null)
    {
        mOrigin = tran;
        StartCoroutine(base.Open(tran));
    }

    protected override IEnumerator Start()
    {
        title1.text = I18N.Get("PARENT_VERIFY");
        title2.text = I18N.Get("NUM_CONTINUE");
        targetNums = GenerateNums();
        for (int i = 0; i < displayText.Length; i++)
        {
            displayText[i].text = string.Empty;
        }
        // Chinese gets wider gaps between the numbers; each number's text comes from the I18N key
        // "NUM_" plus the digit, such as "NUM_7".
        var format = I18N.isChinese ? "{0}         {1}         {2}" : "{0}     {1}     {2}";
        targetTexts.text = string.Format(format, I18N.Get("NUM_" + targetNums[0]), I18N.Get("NUM_" + targetNums[1]), I18N.Get("NUM_" + targetNums[2]));
        for (int i = 0; i < numBtns.Length; i++)
        {
            numBtns[i].gameObject.OnUpClick((go, data) =>
            {
                PlaySound("button");
                // Each button's GameObject name must be its digit, since the name is parsed as an
                // int; a non-numeric name throws here.
                displayNums[clickCount] = int.Parse(go.name);
                clickCount++;
                for (int j = 0; j < displayText.Length; j++)
                {
                    displayText[j].text = GetDisplay(j);
                }
                if (clickCount >= 3)
                {
                    clickCount = 0;
                    // The three shown texts are joined, so taps 4, 0, 7 give "407", and compared
                    // as text with the target.
                    if (ValidateInput(displayText[0].text + displayText[1].text + displayText[2].text))
                    {
                        // Keeps the handler already set on OnClosed so it still runs after
                        // OnValidated(true).
                        Action previousOnClosed = OnClosed;
                        OnClosed = () =>
                        {
                            if (OnValidated != null)
                            {
                                PlaySound("award");
                                OnValidated(true);
                            }
                            if (previousOnClosed != null)
                            {
                                previousOnClosed();
                            }
                        };
                        Close();
                    }
                    else
                    {

                        // On a wrong entry, the panel shakes and then clears the shown text, the
                        // stored digits and any taps made during the shake.
                        container.DOShakePosition(0.2f, new Vector3(30, 0), 50, 90).OnComplete(() =>
                        {
                            PlaySound("wrong");
                            for (int j = 0; j < displayText.Length; j++)
                            {
                                displayText[j].text = string.Empty;
                            }
                            displayNums = new int[] { -1, -1, -1 };
                            clickCount = 0;
                        });
                    }
                }
            });
        }
        return base.Start();
    }

    /// <summary>
    /// An unfilled slot shows a single space rather than an empty string.
    /// </summary>
    string GetDisplay(int index)
    {
        if (displayNums[index] == -1)
        {
            return " ";
        }
        else
        {
            return displayNums[index].ToString();
        }
    }

    bool ValidateInput(string input)
    {
        // Digits are joined with no separator, so a target of 0, 5, 9 gives "059" and a leading
        // zero must be tapped.
        var str = string.Format("{0}{1}{2}", targetNums[0], targetNums[1], targetNums[2]);

        if (input == str)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    int[] GenerateNums()
    {
        var result = new int[3];
        for (int i = 0; i < result.Length; i++)
        {
            // Range(int, int) excludes 10, so each digit is 0 to 9; digits may repeat.
            result[i] = UnityEngine.Random.Range(0, 10);
        }
        return result;
    }
}

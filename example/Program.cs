// The example host: does the engine's part (a scene, the frame loop) and runs typed commands; `help` lists them.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using AssetBundleBrowser.AssetBundlePacker;
using ContainerCoreMain;
using TORVILOR.MODULE.DailyBonus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// One simulated frame of 1/30 s: the step that Engine.Step and Engine.Run advance by, and, as
    /// 33 ms, how long the loop waits for a typed command.
    /// </summary>
    const float Frame = 1 / 30f;
    const string Help = "commands: claimcoin L|P COUNT, parentcontrol L|P, redeem L|P, redeem close, nativead [PAYLOAD], promotion, promotion open, " +
        "refresh, bonus Got|PreGot|Normal, bonus set Got|PreGot|Normal, lua FILE, click PATH, type PATH TEXT, wait SECONDS, tree, quit";
    static GameObject uiRoot;
    /// <summary>
    /// Newest tile from a bonus STATE command; bonus set before any tile exists fails on null and
    /// prints an error.
    /// </summary>
    static BonusItemScript tile;
    /// <summary>
    /// Created by the first lua command and kept, so later scripts share its globals; disposed on
    /// exit.
    /// </summary>
    static XLua.LuaEnv lua;

    static void Main()
    {
        using (var feed = new FeedServer())
        {
            PromotionItemManager.FeedUrl = feed.FeedUrl;
            // Root that the other objects hang under; click and type paths start from its name, as
            // in UiRoot/PromotionGameButton/RawImage.
            uiRoot = new GameObject("UiRoot");
            uiRoot.AddComponent<Canvas>();
            new GameObject("PromotionItemManager").AddComponent<PromotionItemManager>();
            var button = new GameObject("PromotionGameButton");
            button.transform.SetParent(uiRoot.transform);
            var icon = new GameObject("RawImage");
            icon.transform.SetParent(button.transform);
            icon.AddComponent<RawImage>();
            icon.AddComponent<Button>();
            var label = new GameObject("Text");
            label.transform.SetParent(button.transform);
            label.AddComponent<Text>();
            button.AddComponent<PromotionGameButton>();

            var lines = new BlockingCollection<string>();
            // ReadLine blocks, so input is read on a background thread while the main thread steps
            // frames; end of input completes the collection and ends the loop.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Console.WriteLine("feed server: " + feed.BaseUrl);
            Console.WriteLine(Help);
            while (!lines.IsCompleted)
            {
                // A waiting command runs without stepping a frame; time advances only when a full
                // frame passes with no input, so pasted commands run back to back.
                if (lines.TryTake(out var line, (int)(Frame * 1000)))
                {
                    try
                    {
                        if (!Run(line.Trim())) break;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("error: " + e.Message);
                    }
                }
                else Engine.Step(Frame);
            }
            lua?.Dispose();
        }
    }

    static bool Run(string line)
    {
        // At most three words: the command, the first argument and everything after it, e.g.
        // claimcoin L 5 gives claimcoin, L, 5.
        var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // rest is all the text after the command, spaces kept; for lua a.lua both arg and rest are
        // a.lua.
        string arg = words.Length > 1 ? words[1] : null, rest = words.Length > 1 ? line.Substring(words[0].Length).Trim() : null;
        // Any argument but L, including none, means portrait.
        bool landscape = arg == "L";
        switch (words[0])
        {
            case "claimcoin":
                // Without a count words[2] does not exist and the command fails with an error.
                ClaimCoinManager.Show(landscape, Resources.Load<Texture2D>("Coin/coin"), int.Parse(words[2]), r => Console.WriteLine("onVideoPlayed: " + r));
                break;
            case "parentcontrol":
                ParentControlManager.Show(landscape, ok => Console.WriteLine("onValidated: " + ok));
                break;
            case "redeem":
                if (arg == "close") RedeemCodeManager.Close();
                else RedeemCodeManager.Show(landscape, code => Console.WriteLine("onRedeemUsed: " + code));
                break;
            case "nativead":
                var ad = NativeAdUI.Create();
                ad.DelayShow();
                if (rest != null) ad.ShowNativeAd(rest);
                break;
            case "promotion":
                if (arg == "open") PromotionGameUI.Open();
                else PromotionGameUI.Create();
                break;
            case "refresh":
                PromotionItemManager.Get.RequestRefreshDataList(() => Console.WriteLine("refresh finished: " + PromotionItemManager.Get.TotalItemCount + " games"));
                break;
            case "bonus":
                // Enum.Parse is case-sensitive here, so got fails; the state must be spelled Got,
                // PreGot or Normal.
                if (arg == "set") tile.SetState((ItemState)Enum.Parse(typeof(ItemState), words[2]));
                else ShowTile((ItemState)Enum.Parse(typeof(ItemState), arg));
                break;
            case "lua":
                lua = lua ?? new XLua.LuaEnv();
                // The file path is passed as the chunk name, so Lua errors name the file.
                var results = lua.DoString(File.ReadAllText(rest), rest);
                Console.WriteLine("returned: " + string.Join(", ", results.Select(r => r ?? "nil")));
                break;
            case "click":
                var target = rest.FindByHierarchyPath();
                // Click runs only when the path resolved; a root that is inactive is not found, as
                // FindByHierarchyPath looks it up among active objects.
                Console.WriteLine(target && EventSystem.Click(target.gameObject) ? "clicked " + rest : "nothing to click at " + rest);
                break;
            case "type":
                // rest is split at its first space into a path and the text, so the path cannot
                // hold spaces; with no space at all IndexOf gives -1 and Substring throws.
                rest.Substring(0, rest.IndexOf(' ')).FindByHierarchyPath().GetComponent<InputField>().text = rest.Substring(rest.IndexOf(' ') + 1);
                break;
            case "wait":
                Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), Frame);
                break;
            case "tree":
                foreach (var root in Engine.Roots) Print(root.transform, 0);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine(Help);
                break;
        }
        return true;
    }

    static void ShowTile(ItemState state)
    {
        // Each bonus command adds a new tile and GiftRoot under UiRoot; earlier ones stay in the
        // scene, and only the newest is kept in tile.
        var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DailyBonus/BonusItem"), uiRoot.transform);
        var giftRoot = new GameObject("GiftRoot");
        giftRoot.transform.SetParent(uiRoot.transform);
        giftRoot.AddComponent<Image>();
        tile = go.GetComponent<BonusItemScript>();
        tile.StartCoroutine(tile.Show("UI", I18N.Font(), "Day 1", Color.white, Resources.Load<Texture2D>("DailyBonus/gift"), state,
            Resources.Load<Sprite>("DailyBonus/block"), Resources.Load<Sprite>("DailyBonus/itembg"), (RectTransform)giftRoot.transform,
            () => Console.WriteLine("clickCallback"), GiftLanded, () => Console.WriteLine("onShowFinished")));
    }

    static IEnumerator GiftLanded()
    {
        Console.WriteLine("onGiftFinishMove");
        yield break;
    }

    // One line an object: name, inactive mark, scale when not 1, then what it shows.
    static void Print(Transform t, int depth)
    {
        var go = t.gameObject;
        // Checks run in order for each component, so a Button shows only when not interactable,
        // e.g. RawImage: texture none, disabled.
        var shown = go.GetComponents<Component>().Select(c =>
            c is Text text ? "text \"" + text.text + "\"" :
            c is RawImage raw ? "texture " + (raw.texture ? raw.texture.name : "none") :
            c is Image image ? "sprite " + (image.sprite ? image.sprite.name : "none") :
            c is Button button && !button.interactable ? "disabled" : null).Where(s => s != null);
        Console.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") +
            (t.localScale == Vector3.one ? "" : " scale " + t.localScale) + (shown.Any() ? ": " + string.Join(", ", shown) : ""));
        // Children print depth first, in sibling order, two spaces deeper each level.
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}

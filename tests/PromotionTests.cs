/*
 * Tests the promotion feed manager and the screens built on it against a local feed server,
 * clicking by hierarchy path and reading the log through Printed. Manager adds a
 * PromotionItemManager, whose five games load about five seconds after it is added.
 * PromotionGameUI, NativeAdUI and PromotionGameButton show those games in feed order. Names and
 * Tags give each game's title and the tag logged by NavigateToMiniGame. Timings are checked by
 * running the engine to just before and just after a threshold.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ContainerCoreMain;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PromotionTests : SceneTest
{
    const string Screen = "UiRoot/PromotionGame(Clone)/", Ad = "UiRoot/NativeAd(Clone)/";
    static readonly string[] Names = { "Star Farm", "Ocean Quest", "Candy Bakery", "Dino Park", "Rocket Race" };
    static readonly string[] Tags = { "starfarm", "oceanquest", "candybakery", "dinopark", "rocketrace" };

    static PromotionItemManager Manager() => new GameObject("PromotionItemManager").AddComponent<PromotionItemManager>();

    // The rows cloned from the template, which stays inactive as child 0.
    static PromotionGameItem[] Rows(string screen)
    {
        var content = (screen + "Scroll View/Viewport/Content").FindByHierarchyPath();
        Assert.False(content.GetChild(0).gameObject.activeSelf);
        // Skips the template at index 0, so a screen with no games gives an empty array.
        return Enumerable.Range(1, content.childCount - 1).Select(i => content.GetChild(i).GetComponent<PromotionGameItem>()).ToArray();
    }

    static GameObject Find(string path) => path.FindByHierarchyPath().gameObject;
    /// <summary>
    /// The pattern is a regex, so dots and parentheses in it need escaping.
    /// </summary>
    int Count(string pattern) => Regex.Matches(Printed, pattern).Count;

    [Fact]
    public void ManagerLoadsTheFeedFiveSecondsAfterAwake()
    {
        var manager = Manager();
        // 4.9 and 5.1 seconds bracket the load: nothing at 4.9, and all five games in feed order
        // after 5.1. Indexes outside the list give null.
        Engine.Run(4.9f);
        Assert.Equal(0, manager.TotalItemCount);
        Engine.Run(0.2f);
        Assert.Equal(Names.Zip(Tags), Enumerable.Range(0, manager.TotalItemCount).Select(i => manager.GetItemDataByIndex(i)).Select(d => (d.GameName, d.GamePackageUrl)));
        Assert.Null(manager.GetItemDataByIndex(-1));
        Assert.Null(manager.GetItemDataByIndex(Names.Length));

        bool refreshed = false;
        // The refresh callback arrives between 0.9 and 1.1 seconds after the request.
        manager.RequestRefreshDataList(() => refreshed = true);
        Engine.Run(0.9f);
        Assert.False(refreshed);
        Engine.Run(0.2f);
        Assert.True(refreshed);
    }

    [Fact]
    public void PromotionScreenListsTheGamesAndHidesWhenEveryIconArrived()
    {
        Manager();
        var screen = PromotionGameUI.Create();
        var close = Find(Screen + "BtnClose");
        // The close button is still hidden at 1.9 seconds and shown at 2.1.
        Engine.Run(1.9f);
        Assert.False(close.activeSelf);
        var rows = Rows(Screen);
        Assert.Equal(Names, rows.Select(r => r.textGameName.text));
        Assert.All(rows, r => Assert.Equal(64, r.rawImage.texture.width));
        // Row 2 is Candy Bakery, so its tag is the one logged.
        Assert.True(EventSystem.Click(rows[2].rawImage.gameObject));
        Assert.Contains("WJUtils.NavigateToMiniGame(candybakery)", Printed);

        Engine.Run(0.2f);
        Assert.True(close.activeSelf);
        Click(Screen + "BtnClose");
        Engine.Step(1 / 30f);
        // With every icon loaded, closing only deactivates the screen. Open reactivates the same
        // object and restarts the two-second close delay.
        Assert.True(screen);
        Assert.False(screen.gameObject.activeSelf);

        PromotionGameUI.Open();
        Assert.True(screen.gameObject.activeSelf);
        Assert.False(close.activeSelf);
        Engine.Run(2.1f);
        Assert.True(close.activeSelf);
    }

    [Fact]
    public void PromotionScreenIsDestroyedOnCloseWhenAnIconIsMissing()
    {
        // A feed server whose data folder holds the games but no images: every icon answers 404.
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.Copy(Path.Combine(AppContext.BaseDirectory, "FeedServer", "games.json"), Path.Combine(dir, "games.json"));
        // Disposed when the test method ends, and the static FeedUrl points the manager made next
        // at it.
        using var bare = new FeedServer(dir);
        PromotionItemManager.FeedUrl = bare.FeedUrl;
        Manager();
        var screen = PromotionGameUI.Create();
        Engine.Run(2.1f);
        Assert.Equal(Names, Rows(Screen).Select(r => r.textGameName.text));
        Assert.All(Rows(Screen), r => Assert.Null(r.rawImage.texture));
        // Since no icon arrived, closing destroys the screen instead of hiding it and clears
        // Instance.
        Click(Screen + "BtnClose");
        Engine.Step(1 / 30f);
        Assert.False(screen);
        Assert.Null(PromotionGameUI.Instance);
    }

    [Fact]
    public void NativeAdListsTheManagersGamesAndNavigatesToAnyOfThem()
    {
        var manager = Manager();
        var panel = NativeAdUI.Create();
        Assert.Equal(UiRoot.transform, panel.transform.parent);
        Engine.Run(0.5f);
        Assert.Equal(Names, Rows(Ad + "Top/").Select(r => r.textGameName.text));
        Assert.Equal(Names.Length, manager.TotalItemCount);
        Click(Ad + "Top/BtnClose");
        Engine.Step(1 / 30f);
        Assert.False(panel);

        NativeAdUI.Create();
        Engine.Run(0.5f);
        Assert.Equal(Names, Rows(Ad + "Top/").Select(r => r.textGameName.text));
        // The request line is printed once across both panels, so the second panel fills its rows
        // without a new feed request.
        Assert.Equal(1, Count("访问服务器 "));

        Click(Ad + "Top/BtnMore");
        // BtnMore hides itself and scrolls the content to y 230 within 0.6 seconds.
        Assert.False(Find(Ad + "Top/BtnMore").activeSelf);
        Engine.Run(0.6f);
        Assert.Equal(new Vector2(0, 230), Find(Ad + "Top/Scroll View/Viewport/Content").GetComponent<RectTransform>().anchoredPosition);
        // Seeding Random makes the 40 picks repeatable. The test needs them to hit all five tags,
        // compared as sorted distinct sets.
        UnityEngine.Random.InitState(1);
        for (int i = 0; i < 40; i++) Click(Ad + "Top/BtnNavigateToRandomGame");
        var picked = Regex.Matches(Printed, @"NavigateToMiniGame\((\w+)\)").Select(m => m.Groups[1].Value);
        Assert.Equal(Tags.OrderBy(t => t), picked.Distinct().OrderBy(t => t));
    }

    [Fact]
    public void NativeAdShowsTheAdReportsItsClicksAndCloses()
    {
        Manager();
        var panel = NativeAdUI.Create();
        var bottom = Find(Ad + "Bottom");
        // An empty ad string hides the bottom ad and is not counted as a display.
        panel.ShowNativeAd("");
        Assert.False(bottom.activeSelf);
        Assert.Equal(0, NativeAdUI.GetOppoNativeAdDailyDisplayCount());

        var before = DateTime.Now;
        // Fields are split on '#': the first is the id used in reports, the third the description,
        // the fourth the image URL and the fifth the title.
        panel.ShowNativeAd("ad7#m1#Grow your farm#" + Feed.BaseUrl + "images/ad.png#Star Farm");
        Assert.True(bottom.activeSelf);
        Assert.Equal("Star Farm", Find(Ad + "Bottom/Ad/ImageTitle/TextTitle").GetComponent<Text>().text);
        Assert.Equal("Grow your farm", Find(Ad + "Bottom/Ad/ImageDesc/TextDesc").GetComponent<Text>().text);
        Assert.Equal(1, NativeAdUI.GetOppoNativeAdDailyDisplayCount());
        // Each shown ad adds one display and stamps Time_Last_InsertAds with the current time. Its
        // image arrives one frame later.
        Assert.InRange(NativeAdUI.Time_Last_InsertAds, before, DateTime.Now);
        Assert.Contains("WJUtils.ReportNativeAdShow(ad7)", Printed);
        Engine.Step(1 / 30f);
        Assert.Equal(128, Find(Ad + "Bottom/Ad/ImageAd").GetComponent<RawImage>().texture.width);

        Click(Ad + "Bottom/Ad/BtnInstall");
        Click(Ad + "Bottom/Ad/BtnLargeInstall");
        Assert.Equal(2, Count(@"WJUtils\.ReportNativeAdClick\(ad7\)"));

        // DelayShow hides the close button again for about two seconds.
        panel.DelayShow();
        Assert.False(Find(Ad + "Top/BtnClose").activeSelf);
        Engine.Run(1.9f);
        Assert.False(Find(Ad + "Top/BtnClose").activeSelf);
        Engine.Run(0.2f);
        Click(Ad + "Top/BtnClose");
        Engine.Step(1 / 30f);
        Assert.False(panel);
        Assert.Null(NativeAdUI.Instance);
    }

    [Fact]
    public void NativeAdRetriesANarrowOrUnreachableImageThreeTimesStopsAt404AndCountsEachShow()
    {
        Manager();
        var panel = NativeAdUI.Create();
        panel.ShowNativeAd("ad8#m2#Small#" + Feed.BaseUrl + "images/ad_small.png#Narrow");
        Engine.Run(0.5f);
        // The narrow image is fetched once and retried three times, four fetches in all.
        Assert.Equal((4, 3), (Count("获取图片 "), Count("SyncAdImage Retry")));
        Assert.Null(Find(Ad + "Bottom/Ad/ImageAd").GetComponent<RawImage>().texture);

        panel.ShowNativeAd("ad9#m3#Gone#" + Feed.BaseUrl + "images/missing.png#Missing");
        Engine.Run(0.5f);
        // A 404 ends at the first fetch: one more fetch, no more retries, and the error is logged.
        Assert.Equal((5, 3), (Count("获取图片 "), Count("SyncAdImage Retry")));
        Assert.Contains("missing.png    Error: 404", Printed);

        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        // Binding port 0 picks a free port, and stopping the listener leaves nothing on it, so
        // requests there fail to connect.
        int closedPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        panel.ShowNativeAd("ad10#m4#Offline#http://localhost:" + closedPort + "/ad.png#Offline");
        Engine.Run(0.5f);
        // The unreachable image adds four fetches and three retries, like the narrow one. Each of
        // the three shows counted as a display even though no image loaded.
        Assert.Equal((9, 6), (Count("获取图片 "), Count("SyncAdImage Retry")));
        Assert.Equal(3, NativeAdUI.GetOppoNativeAdDailyDisplayCount());
    }

    [Fact]
    public void PromotionButtonCyclesThroughTheManagersGamesWithoutGoingBlank()
    {
        var manager = Manager();
        Engine.Run(5.1f);
        Assert.Equal(Names.Length, manager.TotalItemCount);
        var root = new GameObject("PromotionGameButton");
        root.transform.SetParent(UiRoot.transform);
        var icon = new GameObject("RawImage");
        icon.transform.SetParent(root.transform);
        var image = icon.AddComponent<RawImage>();
        var button = icon.AddComponent<Button>();
        var label = new GameObject("Text");
        label.transform.SetParent(root.transform);
        var text = label.AddComponent<Text>();
        UnityEngine.Random.InitState(1);
        // The label is set during AddComponent, so the children must exist first. With Random
        // seeded to 1, the button starts on Names[0] and gets its icon one frame later.
        root.AddComponent<PromotionGameButton>();
        Assert.Equal(Names[0], text.text);
        Engine.Step(1 / 30f);
        var first = image.texture;
        Assert.Equal(64, first.width);
        Assert.True(EventSystem.Click(icon));
        Assert.Contains("WJUtils.NavigateToMiniGame(starfarm)", Printed);

        // The first icon stays up 3.8 more seconds and has changed 0.4 seconds later. Each
        // 20-second run after that shows a new texture, a listed name and a clickable button.
        Engine.Run(3.8f);
        Assert.Same(first, image.texture);
        for (int i = 0; i < 10; i++)
        {
            var shown = image.texture;
            Engine.Run(i == 0 ? 0.4f : 20);
            Assert.Contains(text.text, Names);
            Assert.NotSame(shown, image.texture);
            Assert.True(button.interactable);
        }
    }

    [Fact]
    public void AFeedAnsweringAnHttpErrorLeavesEverythingEmpty()
    {
        // The error query makes the feed answer 500, so the manager lists nothing and both screens
        // stay without rows past the five-second load.
        PromotionItemManager.FeedUrl = Feed.BaseUrl + "getpromoinfo?appid=error";
        var manager = Manager();
        PromotionGameUI.Create();
        NativeAdUI.Create();
        Engine.Run(5.5f);
        Assert.Equal(0, manager.TotalItemCount);
        Assert.Empty(Rows(Screen));
        Assert.Empty(Rows(Ad + "Top/"));
        Assert.Contains("服务器错误500", Printed);
    }
}

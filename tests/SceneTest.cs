/*
 * Sets up and tears down global engine state around each test and captures console output in
 * between; because that state is static, the assembly disables parallel test runs.
 */
using System;
using System.Globalization;
using System.IO;
using ContainerCoreMain;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene with a UiRoot canvas, English, fresh saved settings and the local feed server.
public abstract class SceneTest : IDisposable
{
    protected static readonly FeedServer Feed = new FeedServer();
    protected readonly GameObject UiRoot;
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();

    protected SceneTest()
    {
        Engine.Reset();
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        // A new GUID-named temp folder gives each test empty saved settings.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        PromotionItemManager.FeedUrl = Feed.FeedUrl;
        WJUtils.RewardVideoReady = true;
        UiRoot = new GameObject("UiRoot");
        UiRoot.AddComponent<Canvas>();
        Console.SetOut(printed);
    }

    protected string Printed => printed.ToString();

    /// <summary>
    /// Fails with the path as the message when the click reports false.
    /// </summary>
    protected static void Click(string path) => Assert.True(EventSystem.Click(path.FindByHierarchyPath().gameObject), path);

    public void Dispose()
    {
        // Restores the writer captured at construction, which ends capture for Printed.
        Console.SetOut(console);
        Engine.Reset();
    }
}

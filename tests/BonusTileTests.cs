/*
 * Shows the daily bonus tile prefab in the PreGot, Normal and Got states and checks how it looks
 * and how it handles clicks. Show starts the tile's Show coroutine with the glow sprites, giftRoot
 * and callbacks that set the clicked, landed and shown fields. It then runs the engine one second
 * so the pop-in has ended before a test reads the tile. The claim test follows the gift from the
 * click onto giftRoot.
 */
using System.Collections;
using TORVILOR.MODULE.DailyBonus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BonusTileTests : SceneTest
{
    /// <summary>
    /// Compared by reference with the tile's blockBg and itemBg sprites, which tells the glow look
    /// apart from the plain one.
    /// </summary>
    readonly Sprite glowBlock = Resources.Load<Sprite>("ClaimCoin/f04"), glowItem = Resources.Load<Sprite>("ClaimCoin/f03");
    readonly RectTransform giftRoot;
    /// <summary>
    /// xUnit builds a new instance for each test, so these flags start false in every test.
    /// </summary>
    bool clicked, landed, shown;

    public BonusTileTests()
    {
        // The Image gives giftRoot a Graphic whose color goes to clear when the gift takes off and
        // back to an alpha of at least 0.7 after it lands.
        var root = new GameObject("GiftRoot");
        root.transform.SetParent(UiRoot.transform);
        root.AddComponent<Image>();
        giftRoot = (RectTransform)root.transform;
    }

    BonusItemScript Show(ItemState state)
    {
        var tile = Object.Instantiate(Resources.Load<GameObject>("DailyBonus/BonusItem"), UiRoot.transform).GetComponent<BonusItemScript>();
        tile.StartCoroutine(tile.Show("UI", null, "Day 2", Color.white, Resources.Load<Texture2D>("DailyBonus/gift"), state, glowBlock, glowItem,
            giftRoot, () => clicked = true, Landed, () => shown = true));
        Engine.Run(1);
        Assert.True(shown);
        Assert.Equal(Vector3.one, tile.transform.localScale);
        return tile;
    }

    IEnumerator Landed()
    {
        landed = true;
        yield break;
    }

    [Fact]
    public void ClaimingAPreGotTileFliesTheGiftToTheRoot()
    {
        var tile = Show(ItemState.PreGot);
        Assert.Equal(new Vector2(114, 114), tile.item.rectTransform.sizeDelta);
        Assert.True(tile.blockBgGlow.gameObject.activeSelf && tile.lightBg.gameObject.activeSelf);
        Assert.Equal((glowBlock, glowItem), (tile.blockBg.sprite, tile.itemBg.sprite));
        Assert.Equal(("UI", 50), (tile.giftDay.GetComponentsInChildren<Renderer>()[0].sortingLayerName, tile.giftDay.GetComponentsInChildren<Renderer>()[0].sortingOrder));
        var angle = tile.lightBg.transform.localEulerAngles;
        Engine.Run(0.5f);
        Assert.NotEqual(angle, tile.lightBg.transform.localEulerAngles);

        Assert.True(EventSystem.Click(tile.gameObject));
        Assert.True(clicked);
        Assert.False(tile.lightBg.gameObject.activeSelf || tile.giftDay.gameObject.activeSelf);
        Assert.Equal(giftRoot, tile.item.transform.parent);
        // While it flies, the item gets an overriding Canvas at order 5, one above the gift-fly
        // effect at 4.
        Assert.Equal((true, 5), (tile.item.GetComponent<Canvas>().overrideSorting, tile.item.GetComponent<Canvas>().sortingOrder));
        Assert.Equal(4, tile.giftFly.GetComponentsInChildren<Renderer>()[0].sortingOrder);
        Assert.Equal(Color.clear, giftRoot.GetComponent<Graphic>().color);

        Engine.Run(1.2f);
        Assert.True(landed);
        Assert.Equal(new Vector2(160, 160), tile.item.rectTransform.sizeDelta);
        Assert.Equal(new Vector2(0, 35), tile.item.rectTransform.anchoredPosition);
        Assert.False(tile.giftFly.gameObject.activeSelf);
        Assert.InRange(giftRoot.GetComponent<Graphic>().color.a, 0.7f, 1f);
    }

    [Fact]
    public void ANormalTileShakesWithClicksOffAndAGotTileHidesItsBadge()
    {
        var normal = Show(ItemState.Normal);
        Assert.True(EventSystem.Click(normal.gameObject));
        // The first click is taken, but a second one right after it is refused. Half a second
        // later raycastTarget is on again, and a Normal tile never calls the click callback.
        Assert.False(EventSystem.Click(normal.gameObject));
        Engine.Run(0.5f);
        Assert.True(normal.GetComponent<Graphic>().raycastTarget);
        Assert.False(clicked);

        // Cleared so that Show's own check proves the Got tile called back, and not the Normal
        // tile from before.
        shown = false;
        var got = Show(ItemState.Got);
        Assert.True(got.mask.gameObject.activeSelf);
        Assert.Equal(Vector3.one, got.rightMark.transform.localScale);
        EventSystem.Click(got.gameObject);
        Assert.False(got.giftDay.gameObject.activeSelf);
        Assert.False(clicked || landed);
    }

    [Fact]
    public void SetStateBackToPreGotRestoresTheSavedSpritesWithoutPoppingIn()
    {
        var tile = Show(ItemState.Got);
        Assert.NotEqual(glowBlock, tile.blockBg.sprite);
        // Going back to PreGot restores the glow sprites passed to Show, hides the mask and the
        // check mark and shows the day badge, and the tile's scale stays at one.
        tile.SetState(ItemState.PreGot);
        Assert.Equal((glowBlock, glowItem), (tile.blockBg.sprite, tile.itemBg.sprite));
        Assert.False(tile.mask.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, tile.rightMark.transform.localScale);
        Assert.True(tile.giftDay.gameObject.activeSelf);
        Assert.Equal(Vector3.one, tile.transform.localScale);

        EventSystem.Click(tile.gameObject);
        Engine.Run(1.5f);
        Assert.True(clicked && landed);
    }
}

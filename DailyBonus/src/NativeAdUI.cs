/*
 * Builds a popup that pairs a scrolling list of promoted games with a native ad panel. Create
 * instantiates the prefab under a given or root canvas and attaches this component, whose Awake
 * finds the child widgets by path and registers itself as Instance. Start fills the list from
 * PromotionItemManager, fetching the feed first only when the manager holds no items. ShowNativeAd
 * later reveals the bottom panel from a '#'-separated string, loads its image with retries and
 * raises a per-day display counter kept in PlayerPrefs. The ad id kept from that string is what
 * both install buttons report on click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundleBrowser.AssetBundlePacker;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class NativeAdUI : MonoBehaviour
{
    private PromotionGameItem _templateListItem;
    private Transform _listRoot;
    private Button _btnClose;
    private Button _btnMore;
    private Button _btnNavigateToRandomGame;
    private RawImage _rawImage;
    private Text _textTitle;
    private Button _btnInstall;
    private Text _textInstallButton;
    private Text _textDesc;
    string url = PromotionItemManager.FeedUrl;
    private string _nativeAdId;
    private Transform _bottom;
    private Button _btnLargeInstall;
    public static NativeAdUI Instance;
    /// <summary>
    /// Set to the current time each time ShowNativeAd gets a non-empty string; it starts at the
    /// time the class is first used, so it holds a real time before any ad has been shown.
    /// </summary>
    public static DateTime Time_Last_InsertAds = DateTime.Now;
    /// <summary>
    /// Key prefix for the per-day counter; the date is appended, so each calendar day gets a fresh
    /// key that starts at 0.
    /// </summary>
    public static string OppoNativeAdDailyDisplayCount = "OppoNativeAdDailyDisplayCount";

    public static NativeAdUI Create(GameObject parent = null)
    {
        // With no parent given, the first canvas whose transform has no parent is used; if there
        // is none, parent stays null and is passed on as is.
        if (!parent)
        {
            var canvas = UnityEngine.Object.FindObjectsOfType<Canvas>().FirstOrDefault(t => t.transform.parent == null);
            if (canvas)
            {
                parent = canvas.gameObject;
            }
        }

        GameObject go = Common.InstantiateDump("UI/Prefab/NativeAd", parent);
        NativeAdUI script = go.AddComponent<NativeAdUI>();
        return script;
    }


    private void Awake()
    {
        Instance = this;
        // The clearing loop in SyncPromotionGames spares only child index 0 of this content, so
        // the template must sit there to survive and be cloned.
        _templateListItem = transform.Find("Top/Scroll View/Viewport/Content/ItemPrefab").GetComponent<PromotionGameItem>();
        _listRoot = transform.Find("Top/Scroll View/Viewport/Content");
        _btnClose = transform.Find("Top/BtnClose").GetComponent<Button>();
        _btnClose.onClick.AddListener(OnClickClose);
        _btnMore = transform.Find("Top/BtnMore").GetComponent<Button>();
        // More starts visible and the random-game button hidden; OnClickMore swaps them.
        _btnMore.gameObject.SetActive(true);
        _btnMore.onClick.AddListener(OnClickMore);
        _btnNavigateToRandomGame = transform.Find("Top/BtnNavigateToRandomGame").GetComponent<Button>();
        _btnNavigateToRandomGame.gameObject.SetActive(false);
        _btnNavigateToRandomGame.onClick.AddListener(OnClickNavigateToRandomGame);

        _bottom = transform.Find("Bottom");
        // The ad area stays hidden until ShowNativeAd receives a non-empty info string.
        _bottom.gameObject.SetActive(false);
        _textTitle = transform.Find("Bottom/Ad/ImageTitle/TextTitle").GetComponent<Text>();
        _btnInstall = transform.Find("Bottom/Ad/BtnInstall").GetComponent<Button>();
        _btnInstall.onClick.AddListener(OnClickInstall);
        _btnLargeInstall = transform.Find("Bottom/Ad/BtnLargeInstall").GetComponent<Button>();
        _btnLargeInstall.onClick.AddListener(OnClickLargeInstall);

        _textInstallButton = transform.Find("Bottom/Ad/BtnInstall/Text").GetComponent<Text>();
        _rawImage = transform.Find("Bottom/Ad/ImageAd").GetComponent<RawImage>();
        _textDesc = transform.Find("Bottom/Ad/ImageDesc/TextDesc").GetComponent<Text>();
        WJUtils.HideAds();
    }

    /// <summary>
    /// Expects at least five '#'-separated fields in order: ad id, a second id, description, image
    /// url and title. For example "7#9#desc#img#Title" stores "7" as the ad id, shows "desc" and
    /// "Title" and loads "img"; with fewer fields the indexing throws.
    /// </summary>
    public void ShowNativeAd(string info)
    {
        if (string.IsNullOrEmpty(info))
        {
            return;
        }

        _bottom.gameObject.SetActive(true);
        WJUtils.HideAds();
        var fields = info.Split('#');
        _nativeAdId = fields[0];
        var micaoId = fields[1];
        var desc = fields[2];
        var imageUrl = fields[3];
        var title = fields[4];
        _textTitle.text = title;
        _textDesc.text = desc;
        // The install label is fixed text and does not come from the info string.
        _textInstallButton.text = "查看广告";
        StartCoroutine(SyncAdImage(imageUrl));
        // The counter and timestamp are updated before the image arrives, so a display is counted
        // even if the image never loads.
        AddOppoNativeAdDailyDisplayCount();
        Time_Last_InsertAds = DateTime.Now;
        WJUtils.ReportNativeAdShow(_nativeAdId);
    }

    /// <summary>
    /// Read, add one, write back on today's key; two calls on one day take it from 0 to 2. Save
    /// writes the value to disk right away instead of waiting for quit.
    /// </summary>
    public static void AddOppoNativeAdDailyDisplayCount()
    {
        int count = GetOppoNativeAdDailyDisplayCount();
        count++;
        PlayerPrefs.SetInt(OppoNativeAdDailyDisplayCount + DateTime.Now.ToString("yyyy-MM-dd"), count);
        PlayerPrefs.Save();
    }

    public static int GetOppoNativeAdDailyDisplayCount()
    {
        // A day with no shows has no key yet, so the default 0 is returned.
        return PlayerPrefs.GetInt(OppoNativeAdDailyDisplayCount + DateTime.Now.ToString("yyyy-MM-dd"), 0);
    }

    void Start()
    {
        StartCoroutine(SyncPromotionGames(url));
    }

    /// <summary>
    /// Hides the close button and brings it back after two seconds through DelayShowCloseButton.
    /// </summary>
    public void DelayShow()
    {
        _btnClose.gameObject.SetActive(false);
        StartCoroutine(DelayShowCloseButton());
    }

    /// <summary>
    /// Fetches only when the manager is empty; otherwise rows are built from the items it already
    /// holds. Feed items are appended without clearing, relying on that empty check.
    /// </summary>
    IEnumerator SyncPromotionGames(string url)
    {
        if (PromotionItemManager.Get.TotalItemCount == 0)
        {
            Debug.Log("访问服务器 " + url);

            //创建GET请求
            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                Debug.Log("创建连接");
                //发送请求并等待回应
                yield return www.SendWebRequest();

                Debug.Log(www.downloadHandler.data.Length);

                //判断连接是否发生错误
                if (www.isHttpError)
                {
                    Debug.Log("服务器错误" + www.responseCode);
                }
                else
                {
                    Debug.Log("服务器正常");
                    //接收返回
                    if (www.responseCode == 200)
                    {
                        Debug.Log("连接成功");
                        string jsonStr = System.Text.Encoding.Default.GetString(www.downloadHandler.data);
                        Debug.Log(jsonStr);

                        JsonData jsonData = JsonMapper.ToObject(jsonStr);
                        // Each entry of the "info" array maps FilePath to the icon url,
                        // Description to the name, Tag to the id later passed to
                        // NavigateToMiniGame and PromoUrl to GamePath.
                        JsonData infoData = jsonData["info"];
                        for (int i = 0; i < infoData.Count; i++)
                        {
                            JsonData gameJson = infoData[i];
                            PromotionGameData data = new PromotionGameData();
                            data.GameIcon = gameJson["FilePath"].ToString();
                            data.GameName = gameJson["Description"].ToString();
                            data.GamePackageUrl = gameJson["Tag"].ToString();
                            data.GamePath = gameJson["PromoUrl"].ToString();
                            PromotionItemManager.Get.AddData(data);
                        }
                    }
                    else
                    {
                        Debug.Log("连接不成功" + www.responseCode);
                    }
                }
            }
        }
        //删除原有的预制体
        for (int i = _listRoot.childCount - 1; i > 0; i--)
        {
            Destroy(_listRoot.GetChild(i).gameObject);
        }

        //根据数据库加载预制体
        for (int j = 0; j < PromotionItemManager.Get.TotalItemCount; j++)
        {
            //创建预制体
            PromotionGameItem listItem = Instantiate(_templateListItem, _listRoot);
            listItem.gameObject.SetActive(true);
            // Each row looks up its data by this index in the manager, so rows are made only after
            // the list is filled.
            listItem.Init(j);
        }
    }

    /// <summary>
    /// On failure it calls itself with retry raised by one, giving up when retry passes 3: attempts
    /// run with retry 0, 1, 2 and 3, four in all. A 404 stops at once without retrying.
    /// </summary>
    IEnumerator SyncAdImage(string url, int retry = 0)
    {
        Debug.Log("获取图片 " + url);
        using (UnityWebRequest web = UnityWebRequestTexture.GetTexture(url))
        {
            // Asking for identity encoding requests the image bytes uncompressed.
            web.SetRequestHeader("Accept-Encoding", "identity");
            web.timeout = 5;

            yield return web.SendWebRequest();
            if (web.isHttpError || web.isNetworkError)
            {
                Debug.LogError(url + "    Error: \n" + web.error);
            }

            if (web.responseCode == 404)
            {
                Debug.LogError(url + "    Error: 404");
                yield break;
            }

            // The texture is not read after a network error; after an HTTP error other than 404 it
            // is still read, and a missing result falls through to the retry below.
            var tex = web.isNetworkError ? null : DownloadHandlerTexture.GetContent(web);
            // Textures narrower than 64 pixels are treated as failed loads and retried.
            if (tex && tex.width >= 64)
            {
                _rawImage.texture = tex;
                yield break;
            }

            // 重试
            retry++;
            if (retry > 3)
            {
                yield break;
            }

            Debug.Log("SyncAdImage Retry: " + url + "    round:" + retry);
            yield return SyncAdImage(url, retry);
        }
    }

    void OnDestroy()
    {
        WJUtils.HideAds();
        Instance = null;
    }

    #region 按钮响应

    private void OnClickClose()
    {
        Destroy(gameObject);
    }

    private void OnClickMore()
    {
        _btnMore.gameObject.SetActive(false);
        _btnNavigateToRandomGame.gameObject.SetActive(true);
        if (_listRoot != null)
        {
            RectTransform rectTrans = _listRoot.GetComponent<RectTransform>();
            // Slides the list content to y 230 over half a second; since More hides itself first,
            // this runs at most once per popup.
            DOTween.To(() => rectTrans.anchoredPosition, value => rectTrans.anchoredPosition = value, new Vector2(0, 230), 0.5f).SetEase(Ease.Linear);
        }
    }

    private void OnClickNavigateToRandomGame()
    {
        // Range(int, int) excludes its upper bound, so every item the manager holds can be picked.
        PromotionGameData itemData = PromotionItemManager.Get.GetItemDataByIndex(UnityEngine.Random.Range(0, PromotionItemManager.Get.TotalItemCount));
        // With an empty manager Range(0, 0) returns 0, the lookup returns null and the click does
        // nothing.
        if (itemData != null)
        {
            var id = itemData.GamePackageUrl;
            WJUtils.NavigateToMiniGame(id);
        }
    }

    IEnumerator DelayShowCloseButton()
    {
        yield return new WaitForSeconds(2f);
        _btnClose.gameObject.SetActive(true);
    }

    private void OnClickInstall()
    {
        // Both install buttons report the same id; before ShowNativeAd has run it is still null.
        WJUtils.ReportNativeAdClick(_nativeAdId);
    }

    private void OnClickLargeInstall()
    {
        WJUtils.ReportNativeAdClick(_nativeAdId);
    }

    #endregion
}

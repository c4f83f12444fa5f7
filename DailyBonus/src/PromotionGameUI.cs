/*
 * A list screen of promoted games that fetches the feed when the component starts. Create
 * instantiates the prefab under the object named UiRoot, Awake finds the template row and close
 * button, and Start fetches the feed, replaces the manager's list, rebuilds the rows and hides the
 * close button for two seconds. The manager's TotalDataCount and DownloadIconCount, set here and
 * raised by each row, decide whether closing hides the screen for reuse through Open or destroys
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundleBrowser.AssetBundlePacker;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PromotionGameUI : MonoBehaviour
{
    private PromotionGameItem _templateListItem;
    private Transform _listRoot;
    private Button _btnClose;
    string url = PromotionItemManager.FeedUrl;
    public static PromotionGameUI Instance;

    public static PromotionGameUI Create()
    {
        GameObject go = Common.InstantiateDump("UI/Prefab/PromotionGame", GameObject.Find("UiRoot"));
        PromotionGameUI script = go.AddComponent<PromotionGameUI>();
        return script;
    }

    public static void Open()
    {
        // Open only reactivates an existing screen and does nothing without one, so Create must
        // come first. Reactivating does not run Start again, so the feed is not fetched anew; only
        // the close-button delay repeats.
        if (Instance != null)
        {
            Instance.gameObject.SetActive(true);
            Instance.DelayShow();
        }
    }

    private void Awake()
    {
        // A newer screen replaces the one held in Instance.
        Instance = this;
        _templateListItem = transform.Find("Scroll View/Viewport/Content/ItemPrefab").GetComponent<PromotionGameItem>();
        _listRoot = transform.Find("Scroll View/Viewport/Content");
        _btnClose = transform.Find("BtnClose").GetComponent<Button>();
        _btnClose.onClick.AddListener(OnClickClose);
    }
    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        StartCoroutine(SyncPromotionGames(url));
        DelayShow();
    }

    public void DelayShow()
    {
        _btnClose.gameObject.SetActive(false);
        StartCoroutine(DelayShowCloseButton());
    }

    IEnumerator SyncPromotionGames(string url)
    {
        //创建GET请求
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            //发送请求并等待回应
            yield return www.SendWebRequest();

            //判断连接是否发生错误
            if (www.isHttpError)
            {
                Debug.Log("服务器错误" + www.responseCode);
            }
            //接收返回
            else
            {
                if (www.responseCode == 200)
                {
                    string jsonStr = System.Text.Encoding.Default.GetString(www.downloadHandler.data);
                    Debug.Log(jsonStr);

                    JsonData jsonData = JsonMapper.ToObject(jsonStr);
                    JsonData infoData = jsonData["info"];
                    // Each successful load replaces the shared manager list, so the rows read this feed.
                    PromotionItemManager.Get.ClearData();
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

                    //删除原有的预制体
                    for (int i = _listRoot.childCount - 1; i > 0; i--)
                    {
                        Destroy(_listRoot.GetChild(i).gameObject);
                    }
                    // The counters are reset before any row starts loading, so every row's
                    // increment counts toward this load; three items with three loaded icons let
                    // the close button hide the screen.
                    PromotionItemManager.Get.TotalDataCount = infoData.Count;
                    PromotionItemManager.Get.DownloadIconCount = 0;
                    //根据数据库加载预制体
                    for (int j = 0; j < infoData.Count; j++)
                    {
                        //创建预制体
                        PromotionGameItem listItem = Instantiate(_templateListItem, _listRoot);
                        listItem.gameObject.SetActive(true);
                        listItem.Init(j);
                    }
                }
                else
                {
                    Debug.Log("连接不成功" + www.responseCode);
                }
            }
        }
    }

    /// <summary>
    /// Hides the screen when every icon has arrived, so it can be reused through Open. If the feed
    /// gave nothing or any icon is missing, the screen is destroyed and will be rebuilt later.
    /// </summary>
    private void OnClickClose()
    {
        if (PromotionItemManager.Get.TotalDataCount > 0 && PromotionItemManager.Get.DownloadIconCount == PromotionItemManager.Get.TotalDataCount)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }


    IEnumerator DelayShowCloseButton()
    {
        yield return new WaitForSeconds(2f);
        _btnClose.gameObject.SetActive(true);
    }
}

/*
 * Holds the list of promoted games shared by the list screens, their rows and the rotating button.
 * Five seconds after Awake it fetches the feed once and, on a 200 response, replaces its list;
 * PromotionGameUI also clears and refills it. Get looks the component up in the scene on first use
 * and caches it. RequestRefreshDataList is a one-second timer driven by Update that only calls
 * back and fetches nothing.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class PromotionItemManager : MonoBehaviour
{
    /// <summary>
    /// Get searches the scene again on each call while this is null, and returns null if no
    /// component of this type exists.
    /// </summary>
    static PromotionItemManager instance = null;
    private List<PromotionGameData> mItemDataList = new List<PromotionGameData>();
    /// <summary>
    /// Set by PromotionGameUI and raised by PromotionGameItem; this class only stores them.
    /// </summary>
    public int TotalDataCount;
    public int DownloadIconCount;
    System.Action mOnRefreshFinished;
    float mDataLoadLeftTime;
    bool mIsWaitingRefreshData;
    bool mIsWaitLoadingMoreData;
    public static string FeedUrl = "https://promo-source.example/getpromoinfo?appid=YOUR_APP_ID";
    string url = FeedUrl;

    //单例模式
    public static PromotionItemManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PromotionItemManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        StartCoroutine(DoRefreshDataSource());
    }

    //刷新数据，请求服务器数据接口获取数据
    IEnumerator DoRefreshDataSource()
    {
        // The five-second wait delays the first load; until it finishes TotalItemCount is 0.
        yield return new WaitForSeconds(5);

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

                    JsonData jsonData = JsonMapper.ToObject(jsonStr);
                    JsonData infoData = jsonData["info"];
                    // The list is cleared only once a 200 body has been parsed, so a failed
                    // request keeps the earlier items.
                    Get.ClearData();
                    for (int i = 0; i < infoData.Count; i++)
                    {
                        JsonData gameJson = infoData[i];
                        PromotionGameData data = new PromotionGameData();
                        data.GameIcon = gameJson["FilePath"].ToString();
                        data.GameName = gameJson["Description"].ToString();
                        data.GamePackageUrl = gameJson["Tag"].ToString();
                        data.GamePath = gameJson["PromoUrl"].ToString();
                        Get.AddData(data);
                    }
                }
                else
                {
                    Debug.Log("连接不成功" + www.responseCode);
                }
            }
        }
    }

    public PromotionGameData GetItemDataByIndex(int index)
    {
        // Any index on an empty list, or outside 0 to Count - 1, returns null instead of throwing;
        // callers check for null.
        if (index < 0 || index >= mItemDataList.Count)
        {
            return null;
        }
        return mItemDataList[index];
    }

    public int TotalItemCount
    {
        get
        {
            return mItemDataList.Count;
        }
    }


    public void RequestRefreshDataList(System.Action onRefreshFinished)
    {
        // A second call before the timer ends restarts the full second and replaces the callback,
        // so only the latest callback runs.
        mDataLoadLeftTime = 1f;
        mOnRefreshFinished = onRefreshFinished;
        mIsWaitingRefreshData = true;
    }

    public void Update()
    {
        if (mIsWaitingRefreshData)
        {
            mDataLoadLeftTime -= Time.deltaTime;
            // At a frame time of 0.016 seconds the second runs out on the 63rd frame, and the flag
            // is cleared before the callback so it fires once.
            if (mDataLoadLeftTime <= 0)
            {
                mIsWaitingRefreshData = false;
                if (mOnRefreshFinished != null)
                    mOnRefreshFinished();
            }
        }
    }

    public void AddData(PromotionGameData itemData)
    {
        mItemDataList.Add(itemData);
    }

    public void ClearData()
    {
        mItemDataList.Clear();
    }
}

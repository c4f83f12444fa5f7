/*
 * One row of the promotion list: Init binds it to the manager's item at an index, shows the name
 * and downloads the icon, and tapping the icon opens that item's GamePackageUrl. Each icon that
 * loads with status 200 adds one to the manager's DownloadIconCount, which PromotionGameUI
 * compares with the item count on close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PromotionGameItem : MonoBehaviour
{
    public RawImage rawImage;  //游戏icon
    public Text textGameName;  //游戏名称
    PromotionGameData itemData;

    public void Init(int index)
    {
        Button btnNavigate = rawImage.GetComponent<Button>();
        // A listener is added on each Init call, so Init should run once per row or a tap would
        // navigate more than once.
        btnNavigate.onClick.AddListener(OnClickGameIcon);

        // An out-of-range index gives null, leaving the row with its template text and icon.
        itemData = PromotionItemManager.Get.GetItemDataByIndex(index);
        if (itemData != null)
        {
            textGameName.text = itemData.GameName;
            StartCoroutine(LoadIcon());
        }
    }

    IEnumerator LoadIcon()
    {
        yield return null;
        if (itemData != null)
        {
            using (UnityWebRequest web = UnityWebRequestTexture.GetTexture(itemData.GameIcon))
            {
                yield return web.SendWebRequest();
                if (web.responseCode == 200)
                {
                    rawImage.texture = DownloadHandlerTexture.GetContent(web);
                    PromotionItemManager.Get.DownloadIconCount++;
                }
            }
        }
    }

    private void OnClickGameIcon()
    {
        if (itemData != null)
        {
            Debug.Log(itemData.ToString());
            WJUtils.NavigateToMiniGame(itemData.GamePackageUrl);
        }
    }
}

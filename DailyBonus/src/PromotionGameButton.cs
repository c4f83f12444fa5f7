/*
 * Shows one promoted game as a tappable icon and name, switching to a random item from
 * PromotionItemManager 4 seconds after Awake and then every 20 seconds. Awake shows item 0, each
 * refresh picks a random index, and LoadIcon downloads the chosen item's icon, destroying the one
 * this button fetched before. Tapping the icon opens the current item's GamePackageUrl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PromotionGameButton : MonoBehaviour
{
    private RawImage rawImage;  //游戏icon
    private Text textGameName;  //游戏名称
    PromotionGameData itemData;
    Texture2D loadedIcon;  //上次下载的icon
    Button btnNavigate;

    private void Awake()
    {
        rawImage = transform.Find("RawImage").GetComponent<RawImage>();
        textGameName = transform.Find("Text").GetComponent<Text>();
        btnNavigate = rawImage.GetComponent<Button>();
        btnNavigate.onClick.AddListener(OnClickGameIcon);

        // With no manager in the scene Awake returns before InvokeRepeating, so the button never
        // refreshes.
        if (PromotionItemManager.Get == null)
        {
            return;
        }

        // Item 0 is null while the manager's list is still empty; later refresh ticks pick up
        // items once it fills.
        itemData = PromotionItemManager.Get.GetItemDataByIndex(0);
        if (itemData == null)
        {
            textGameName.text = string.Empty;
            // The button becomes interactable again only after an icon loads with status 200.
            btnNavigate.interactable = false;
        }
        else
        {
            textGameName.text = itemData.GameName;
            StartCoroutine(LoadIcon());
        }

        InvokeRepeating("RefreshPromotionGame", 4, 20);
    }

    private void OnDestroy()
    {
        CancelInvoke("RefreshPromotionGame");
    }

    private void RefreshPromotionGame()
    {
        if (PromotionItemManager.Get == null)
        {
            return;
        }

        // Any item the manager holds can be picked; with an empty list the button is left disabled.
        itemData = PromotionItemManager.Get.GetItemDataByIndex(Random.Range(0, PromotionItemManager.Get.TotalItemCount));
        if (itemData == null)
        {
            textGameName.text = string.Empty;
            btnNavigate.interactable = false;
        }
        else
        {
            textGameName.text = itemData.GameName;
            StartCoroutine(LoadIcon());
        }
    }

    IEnumerator LoadIcon()
    {
        if (itemData != null)
        {
            using (UnityWebRequest web = UnityWebRequestTexture.GetTexture(itemData.GameIcon))
            {
                yield return web.SendWebRequest();
                // Any status other than 200 leaves the shown icon and the interactable state as
                // they were.
                if (web.responseCode == 200)
                {
                    // Frees the icon this button downloaded before; the prefab's own texture is kept.
                    if (loadedIcon != null)
                    {
                        Destroy(loadedIcon);
                    }
                    rawImage.texture = loadedIcon = DownloadHandlerTexture.GetContent(web);
                    btnNavigate.interactable = true;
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

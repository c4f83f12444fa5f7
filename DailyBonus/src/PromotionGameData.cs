/*
 * Holds one promoted game read from the feed; ToString joins the name, package id and icon url for
 * the debug log.
 */
using UnityEngine;

public class PromotionGameData
{
    public string GameName;
    public string GamePath;
    public string GamePackageUrl;
    public string GameIcon;

    public override string ToString()
    {
        return "游戏名字 " + GameName + " 游戏路径 " + GamePackageUrl + " 游戏图标 " + GameIcon;
    }
}

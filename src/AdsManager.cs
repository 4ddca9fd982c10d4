using UnityEngine;
using Services;

/// <summary>
/// Asks the ad network for ads and shows one, when ready, before the level-end menus.
/// </summary>
public class AdsManager : SingletonForScripts<AdsManager>
{
    public void RequestForAd()
    {
        AdNetwork.RequestAd();
    }

    public void ShowLevelEndOrCategoryAd()
    {
        ShowAdIfReady();
        Instantiate(Resources.Load("uGUIMenus/LevelComplete"));
    }

    public void ShowLevelEndOrCategoryAdOnFail()
    {
        ShowAdIfReady();
        Instantiate(Resources.Load("uGUIMenus/LevelFail"));
    }

    void ShowAdIfReady()
    {
        if (AdNetwork.IsReady)
        {
            AdNetwork.Show();
        }
    }
}

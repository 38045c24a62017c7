// Stands in for the ad service's SDK, which is not rebuilt: it logs what would be shown and keeps
// whether the banner is up. ZalrefenSdk is the name LoadingScene calls the same service by.
using UnityEngine;

public class SabloSdk
{
    static SabloSdk instance;
    public static SabloSdk Instance => instance ?? (instance = new SabloSdk());
    public bool bannerShown;

    public void ShowBanner()
    {
        bannerShown = true;
        Debug.Log("Ad: banner shown");
    }

    public void HideBanner()
    {
        bannerShown = false;
        Debug.Log("Ad: banner hidden");
    }

    public void ShowSequence(int index) => Debug.Log("Ad: sequence " + index + " shown");
}

public class ZalrefenSdk : SabloSdk { }

/*
 * Holds the last awakened instance in a static field and forwards ad and store requests; a paid
 * "removeads" purchase sets the "showads" pref to 1.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class UIData : MonoBehaviour
{
    public static UIData _Instance;

    void Awake()
    {
        _Instance = this;
    }

    public void ShowAd()
    {
        Advertisement.Show();
    }

    public void buyshow(string product)
    {
        if (Store.Buy(product) && product == "removeads")
        {
            PlayerPrefs.SetInt("showads", 1);
        }
    }
}

// Stand-in for the ad component: it logs that an interstitial ad was shown.
using UnityEngine;

public class Reklamy : MonoBehaviour
{
    public void reklam()
    {
        Debug.Log("[ads] interstitial ad shown");
    }
}

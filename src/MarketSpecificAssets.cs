/*
 * Shows only the scene objects that belong to the running market. Start deactivates all three
 * inspector groups, then reactivates the group whose market type matches Market.mymarket. If the
 * market is none of the three types, every group stays hidden.
 */
using UnityEngine;

public class MarketSpecificAssets : MonoBehaviour
{
    public GameObject[] cafebazaarAssets;
    public GameObject[] TorvevanAssets;
    public GameObject[] HamrahAssets;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < cafebazaarAssets.Length; i++)
        {
            cafebazaarAssets[i].SetActive(false);
        }

        for (int i = 0; i < TorvevanAssets.Length; i++)
        {
            TorvevanAssets[i].SetActive(false);
        }

        for (int i = 0; i < HamrahAssets.Length; i++)
        {
            HamrahAssets[i].SetActive(false);
        }

        // An is check also matches subclasses of each market type.
        if (Market.mymarket is TorvevanMarket)
        {
            for (int i = 0; i < TorvevanAssets.Length; i++)
            {
                TorvevanAssets[i].SetActive(true);
            }
        }
        if (Market.mymarket is cafeBazaarMarket)
        {
            for (int i = 0; i < cafebazaarAssets.Length; i++)
            {
                cafebazaarAssets[i].SetActive(true);
            }
        }
        if (Market.mymarket is HamrahAvalMarket)
        {
            for (int i = 0; i < HamrahAssets.Length; i++)
            {
                HamrahAssets[i].SetActive(true);
            }
        }
    }
}

/*
 * A pickup whose itemType picks both the coin model shown on enable and the effect when collected:
 * 0 adds 30 score and 1 adds 5 to the countdown, each after the coin sound and a release back to
 * ItemBuilder's pool.
 */
using PelbeVik;
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    // 0 データ回収
    // 1 時間増やす
    public int itemType = 0;

    public GameObject coinRecory;
    public GameObject coinTime;


    private void OnEnable()
    {
        coinRecory.SetActive(itemType == 0);
        coinTime.SetActive(itemType == 1);
    }

    public void OnItemWork()
    {
        // Other types do nothing, not even the release.
        switch (itemType)
        {
            // 0データ回収
            case 0:
                Singleton<EasySounder>.Instance.PlayCoin();
                ItemBuilder.Instance.ObjPools.Release(this);
                Singleton<BrainCentre>.Instance.AddScore(30);
                break;
            // 1時間増やす
            case 1:
                Singleton<EasySounder>.Instance.PlayCoin();
                ItemBuilder.Instance.ObjPools.Release(this);
                PelbeVik.SingletonClass<PelbeVik.GameSystem>.Instance.AddCountDown(5);
                break;
        }
    }
}

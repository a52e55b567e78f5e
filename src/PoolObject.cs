/*
 * Tracks a pooled group of enemies. Once its owner has received EnableObjects as many times as it
 * has HealthSystem children, it asks PoolManager to disable the group on every client, and
 * OnEnable revives each child for reuse.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    internal HealthSystem[] enemies;
    internal int countOFdisableEnemies;
    public int nPreloads;
    public PhotonView myphotonView;

    void Awake()
    {
        myphotonView = GetComponent<PhotonView>();
        enemies = GetComponentsInChildren<HealthSystem>();
    }
    void Update()
    {
    }
    [RPC]
    public void EnableObjects()
    {
        if (myphotonView.isMine)
        {
            countOFdisableEnemies++;

            // Example: with 3 children, the third call resets the count and sends Disable.
            if (countOFdisableEnemies >= enemies.Length)
            {
                countOFdisableEnemies = 0;
                // Every client finds this group by its id and despawns it.
                PoolManager.instance.myphotonView.RPC("Disable", PhotonTargets.All, myphotonView.instantiationId);
            }
        }
    }

    void OnEnable()
    {
        foreach (HealthSystem healthSys in enemies)
        {
            // Each HealthSystem child is expected to carry a SecondEnemyAI; clearing AIshot lets
            // it attack a base again.
            healthSys.GetComponent<SecondEnemyAI>().AIshot = false;
            healthSys.masterSentInfo = false;
            healthSys.gameObject.SetActive(true);
        }
    }
}

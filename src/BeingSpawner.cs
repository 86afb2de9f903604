using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places up to maxDeployers deployers at random points on a fixed interval and sells faster
/// intervals for currency.
/// </summary>
public class BeingSpawner : MonoBehaviour
{
    GameStatus gameStatus;

    [SerializeField] float spawnTime = 5f;//controls time inbetween spawning deployers
    [SerializeField] float spawnTimeUpgradeCost = 100f;//cost of the next spawn time upgrade

    [SerializeField] BeingDeployment spawnDeployer;//specifies what kind of deployer to spawn
    [SerializeField] Text spawnDetailText;
    [SerializeField] Text spawnUpgradeText;

    [Header("Spawn Parameters")]
    [SerializeField] float xSpawnMin = -2f;//lower limit of spawn parameters
    [SerializeField] float xSpawnMax = 2f;//upper limit of spawn parameters
    [SerializeField] float ySpawnMin = -3f;//lower limit of spawn parameters
    [SerializeField] float ySpawnMax = 3f;//upper limit of spawn parameters

    int maxDeployers = 4;//maximum amount of beings spawning
    int existingDeployers;//currently existing deployers

    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        // Shows the current interval and what the next 0.5 s upgrade would give, for example "5s >
        // 4.5s".
        spawnDetailText.text = spawnTime.ToString() + "s > " + (spawnTime - 0.5f).ToString() + "s";
        spawnUpgradeText.text = spawnTimeUpgradeCost.ToString();

        StartCoroutine(Spawn());
    }
    IEnumerator Spawn()//spawns being deployers at random locations every spawn interval
    {
        while (true)
        {
            // spawnTime is read again on every pass, so an upgrade takes effect from the next
            // wait.
            yield return new WaitForSeconds(spawnTime);
            SpawnBeing();
        }
    }
    public void SpawnBeing()//when called from Spawn():
    {
        // When the cap is reached this tick is skipped, not queued; only RemoveDeployer frees a
        // slot.
        if (existingDeployers < maxDeployers)//if number of deployers is not already at max:
        {
            Instantiate(spawnDeployer, new Vector2(Random.Range(xSpawnMin, xSpawnMax), Random.Range(ySpawnMin, ySpawnMax)), Quaternion.identity, gameObject.transform);//spawns a being deployer at random parameters
            existingDeployers++;//adds 1 to existing deployers value
        }
    }
    public void RemoveDeployer()//when called from BeingDeployment.cs:
    {
        existingDeployers--;//subtracts 1 from existing deployers
    }

    public void UpgradeSpawnSpeed()//called on upgrade button click
    {
        // Needs strictly more currency than the cost, so holding exactly the cost is not enough.
        // Once spawnTime reaches 0 upgrades stop, so the lowest value is 0 s.
        if (gameStatus.GetCurrency() > spawnTimeUpgradeCost && spawnTime > 0)
        {
            gameStatus.ChangeCurrency(-1, spawnTimeUpgradeCost);
            spawnTime -= 0.5f;
            // The cost doubles each time: 100, 200, 400 and so on.
            spawnTimeUpgradeCost *= 2;
            spawnDetailText.text = spawnTime.ToString() + "s > " + (spawnTime - 0.5f).ToString() + "s";
            spawnUpgradeText.text = spawnTimeUpgradeCost.ToString();
        }
    }
}

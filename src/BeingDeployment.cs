using UnityEngine;

/// <summary>
/// Clickable marker that hatches one Evolver where it sits; each one counts against BeingSpawner's
/// deployer cap until clicked.
/// </summary>
public class BeingDeployment : MonoBehaviour
{
    BeingSpawner beingSpawner;

    [SerializeField] Evolver being;//the being this spawn will send out

    [Header("Spawn Parameters")]
    [SerializeField] float xSpawnMin = -2f;//lower limit of spawn parameters
    [SerializeField] float xSpawnMax = 2f;//upper limit of spawn parameters
    [SerializeField] float ySpawnMin = -3f;//lower limit of spawn parameters
    [SerializeField] float ySpawnMax = 2f;//upper limit of spawn parameters

    [Header("Variables")]
    [SerializeField] float fallSpeed = 0.1f;

    Vector2 spawnTarget;//location that being will spawn at

    void Start()
    {
        beingSpawner = FindObjectOfType<BeingSpawner>();
    }
    void Update()
    {
        // Ties z to y so lower objects sort in front: y = -3 gives z = -0.8, y = 2 gives z = -0.3.
        transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y - 5) / 10);
    }
    private void OnMouseDown()//upon left click:
    {
        // Parented under the spawner, so the new being moves with that object.
        Instantiate(being, transform.position, Quaternion.identity, beingSpawner.transform);//spawn a being unit at same location

        // Must run before Destroy so the spawner's count drops and it can place another deployer.
        beingSpawner.RemoveDeployer();//tells the being spawner that a deployer was removed
        Destroy(gameObject);//destroys this deployer as it is no longer useful
    }
}

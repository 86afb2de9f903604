/*
 * Shows the stat-choice menu for one creature. UpgradeGeneration records which Evolver reached a
 * new generation and opens the canvas. Each button adds one point to a single stat through
 * IncreaseStat, then hides the menu.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour
{
    Evolver evolver;
    [SerializeField] Canvas canvas;

    void Start()
    {
        evolver = FindObjectOfType<Evolver>();
        canvas.gameObject.SetActive(false);
    }

    public void UpgradeGeneration(GameObject evolverGameObject)
    {
        evolver = evolverGameObject.GetComponent<Evolver>();
        canvas.gameObject.SetActive(true);
    }

    public void UpgradeStrength()
    {
        Debug.Log("Evolver found for upgrade at " + evolver.transform.position);
        evolver.IncreaseStat(true, false, false);
        CloseMenu();
    }

    public void UpgradeSpeed()
    {
        evolver.IncreaseStat(false, true, false);
        CloseMenu();
    }

    public void UpgradeLuck()
    {
        evolver.IncreaseStat(false, false, true);
        CloseMenu();
    }
    public void CloseMenu()
    {
        canvas.gameObject.SetActive(false);
    }
}

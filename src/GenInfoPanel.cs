/*
 * Fills a panel once, in Awake, with the number and three stats of the highest generation reached.
 * GenInfoUI.SpawnPanel activates it after IncreaseStat has stored those stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenInfoPanel : MonoBehaviour
{
    GenInfoUI genInfoUI;
    GameStatus gameStatus;

    [SerializeField] Text GenNumber;
    [SerializeField] Text strengthValue;
    [SerializeField] Text speedValue;
    [SerializeField] Text luckValue;

    float index;

    void Awake()
    {
        genInfoUI = FindObjectOfType<GenInfoUI>();
        gameStatus = FindObjectOfType<GameStatus>();


        index = gameStatus.getHighestGen();
        Debug.Log("Index = " + index);

        GenNumber.text = "Generation #" + index;
        // The highest generation is kept as a float, so it is rounded to serve as an index.
        strengthValue.text = gameStatus.GetGenStat(Mathf.RoundToInt(index), 0).ToString();
        speedValue.text = gameStatus.GetGenStat(Mathf.RoundToInt(index), 1).ToString();
        luckValue.text = gameStatus.GetGenStat(Mathf.RoundToInt(index), 2).ToString();
    }
}

/*
 * Slides the generation info panel between y = 10 and y = 0 on each toggle. SpawnPanel activates
 * the panel for the highest generation reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenInfoUI : MonoBehaviour
{
    GameStatus gameStatus;

    [SerializeField] GenInfoPanel [] genInfoPanel = new GenInfoPanel[11];//gen info will only reach max 10

    [SerializeField] Canvas genInfoCanvas;

    float[] yPosition = new float[2];

    int posIndex = 0;
    int genInfoPanelIndex = 0;

    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();

        yPosition[0] = 10;
        yPosition[1] = 0;

        transform.position = new Vector2(transform.position.x, yPosition[0]);
    }
    void Update()
    {
    }

    public void ToggleGenInfo()
    {
        // Stopping a running slide lets a second toggle reverse the panel partway, because
        // posIndex flips on every call.
        StopAllCoroutines();
        StartCoroutine(ToggleMenu());
    }

    IEnumerator ToggleMenu()
    {
        if (posIndex == 0)
        {
            posIndex = 1;
        }
        else
        {
            posIndex = 0;
        }

        Vector3 targetPos = new Vector2(transform.position.x, yPosition[posIndex]);
        // Speed is set once per slide, so the full 10-unit move runs at 100.1 units per second.
        float speed = Mathf.Pow(Vector2.Distance(transform.position, targetPos), 2) + 0.1f;
        while (transform.position != targetPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
            yield return new WaitForSeconds(0.01f);
        }

    }

    public void SpawnPanel()
    {
        genInfoPanel[Mathf.RoundToInt(gameStatus.getHighestGen())].gameObject.SetActive(true);
    }
}

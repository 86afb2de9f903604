/*
 * Slides the upgrades panel between y = -10 and y = 0 each time ToggleUpgrades is called, starting
 * at -10 with x set to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradesUI : MonoBehaviour
{
    float [] yPosition = new float[2];
    int posIndex = 0;

    void Start()
    {
        yPosition[0] = -10;
        yPosition[1] = 0;

        transform.position = new Vector2(0, yPosition[0]);
        
    }

    public void ToggleUpgrades()
    {
        StopAllCoroutines();
        StartCoroutine(ToggleMenu());
    }

    IEnumerator ToggleMenu()
    {
        if(posIndex == 0)
        {
            posIndex = 1;
        }
        else
        {
            posIndex = 0;
        }

        Vector2 targetPos = new Vector2(transform.position.x, yPosition[posIndex]);
        // Speed is fixed per slide as squared distance plus 0.1, so a full 10-unit slide runs at
        // 100.1 units per second; a toggle partway restarts from the current position.
        float speed = Mathf.Pow(Vector2.Distance(transform.position, targetPos),2) + 0.1f;
        while(new Vector2(transform.position.x, transform.position.y) != targetPos)
        {
            transform.position = Vector2.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
            yield return new WaitForSeconds(0.01f);
        }
    }
}

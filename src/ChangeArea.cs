/*
 * Slides the view sideways between pages six world units apart, and sets the next and previous
 * buttons' interactable state from the page bounds. Each page change rechecks both buttons and
 * restarts one slide coroutine toward x = page * 6. maxPage starts at 0 and grows only through
 * IncreaseMaxPage, and minPage stays 0, so both buttons start disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeArea : MonoBehaviour
{
    int page = 0;
    int maxPage;
    int minPage;

    [SerializeField] Button nextButton;
    [SerializeField] Button prevButton;

    void Start()
    {
        //disable buttons at endpoints
        if (page >= maxPage)
        {
            Debug.Log("No longer Interactable");
            nextButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            Debug.Log("Interactable");
            nextButton.GetComponent<Button>().interactable = true;
        }
        if (page <= minPage)
        {
            prevButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            prevButton.GetComponent<Button>().interactable = true;
        }
        
        StartCoroutine(ChangePage());
    }
    IEnumerator ChangePage()
    {
        // Page p is centred at x = p * 6, so page 2 is at x = 12; the z value is kept from the
        // current position below.
        Vector2 targetPos = new Vector2(page * 6, 0);

        // Speed is fixed once per slide as the squared distance plus 0.1, so a one-page move of 6
        // units runs at 36.1 units per second and a two-page move of 12 units at 144.1.
        float speed = Mathf.Pow(Vector2.Distance(transform.position, targetPos), 2) + 0.1f;
        // MoveTowards never overshoots, so the position lands exactly on the target and the loop
        // ends.
        while (new Vector2(transform.position.x, transform.position.y) != targetPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos.x, targetPos.y, transform.position.z), Time.deltaTime * speed);

            yield return new WaitForSeconds(0.01f);
        }
    }
    public void NextPage()
    {
        // The page changes before the endpoint checks, so the buttons reflect the new page.
        page++;
        //disable buttons at endpoints
        if (page >= maxPage)
        {
            Debug.Log("No longer Interactable");
            nextButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            Debug.Log("Interactable");
            nextButton.GetComponent<Button>().interactable = true;
        }
        if (page <= minPage)
        {
            prevButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            prevButton.GetComponent<Button>().interactable = true;
        }
        // A slide still running is stopped, so only the newest target pulls the camera.
        StopAllCoroutines();
        StartCoroutine(ChangePage());
    }

    public void PreviousPage()
    {
        page--;
        //disable buttons at endpoints
        if (page >= maxPage)
        {
            Debug.Log("No longer Interactable");
            nextButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            Debug.Log("Interactable");
            nextButton.GetComponent<Button>().interactable = true;
        }
        if (page <= minPage)
        {
            prevButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            prevButton.GetComponent<Button>().interactable = true;
        }
        StopAllCoroutines();
        StartCoroutine(ChangePage());
    }

    /// <summary>
    /// Raises maxPage to p; a lower p leaves it. It does not move the view.
    /// </summary>
    public void IncreaseMaxPage(int p)
    {
        maxPage = Mathf.Max(maxPage, p);
        // With page 0 and maxPage raised to 1, this branch turns the next button back on.
        if (page >= maxPage)
        {
            Debug.Log("No longer Interactable");
            nextButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            Debug.Log("Interactable");
            nextButton.GetComponent<Button>().interactable = true;
        }
        if (page <= minPage)
        {
            prevButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            prevButton.GetComponent<Button>().interactable = true;
        }
    }
}

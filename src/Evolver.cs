/*
 * Drives one creature: it wanders inside its page's area, pays out currency on a timer, can be
 * dragged, and merges with a same-generation creature it is dropped on. A merge into a generation
 * above the recorded highest opens the Upgrade menu, whose choice returns through IncreaseStat. A
 * generation already reached instead copies its stats from GameStatus. ApplyStats turns stats into
 * production values, then ChangePage moves the creature to its generation's page. Every path that
 * stops coroutines restarts both Move and Produce when its walk ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Evolver : MonoBehaviour
{
    Camera camera;
    SpriteRenderer spriteRenderer;
    Upgrade upgrade;
    GameStatus gameStatus;
    Animator animator;
    ChangeArea changeArea;
    GenInfoUI genInfoUI;

    [Header("Spawn Parameters")]
    [SerializeField] float xSpawnMin = -2.25f;//lower limit of random move parameters
    [SerializeField] float xSpawnMax = 2.25f;//upper limit of random move parameters
    [SerializeField] float ySpawnMin = -4.5f;//lower limit of random move parameters
    [SerializeField] float ySpawnMax = 3f;//upper limit of random move parameters

    /// <summary>
    /// Strength, speed and luck, in that order, matching the flags of IncreaseStat and the names
    /// used in GameStatus.
    /// </summary>
    [SerializeField] float[] stats = new float[3];
    [SerializeField] Evolver otherBeing;
    [Header("Serialized for Debugging")]
    [SerializeField] int generation = 0;
    [SerializeField] int oldGen = 0;

    [SerializeField] bool colliding = false;
    [SerializeField] bool dragging = false;
    [SerializeField] float otherGeneration;
    [SerializeField] float highestGen;
    bool newHighestGen = false;
    /// <summary>
    /// Indexed by generation, then by the sprite index from GameStatus.getGenSpriteIndex, which
    /// ranges from 0 to 6.
    /// </summary>
    public array[] generationSpritesArray = new array[11];

    Collider2D currentCollision;
    Vector2 targetPos;
    float xDif;//pulled out to global for use with OnMouseDrag()
    float yDif;//pulled out to global for use with OnMouseDrag()

    //produce variables for intervals, power and chance
    float produceIntervalTime = 2f;
    float producePower = 1;
    float produceExtraChance = 10;
    float produceExtraMultiplier = 2;

    int page = 0;
    void Start()
    {
        camera = FindObjectOfType<Camera>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        upgrade = FindObjectOfType<Upgrade>();
        gameStatus = FindObjectOfType<GameStatus>();
        animator = GetComponent<Animator>();
        changeArea = FindObjectOfType<ChangeArea>();
        genInfoUI = FindObjectOfType<GenInfoUI>();

        highestGen = gameStatus.getHighestGen();

        StartCoroutine(Move());
        StartCoroutine(Produce());
    }

    IEnumerator Produce()
    {
        float l = 0;
        while(true)
        {
            // Random.Range with ints excludes 100, so the roll is 0 to 99 and passes on
            // produceExtraChance + 1 values: 11% at the starting 10, 21% once ApplyStats sets 20,
            // and always from 99 up.
            if(Random.Range(0,100) <= produceExtraChance)
            {
                l = producePower * produceExtraMultiplier;
                
                spriteRenderer.color = Color.yellow;
            }
            else
            {
                l = producePower;
            }
            animator.Play("BeingMove", 0, 0.25f);
            gameStatus.ChangeCurrency(1, l);
            yield return new WaitForSeconds(0.1f);
            spriteRenderer.color = Color.white;
            yield return new WaitForSeconds(produceIntervalTime);
        }
    }

    IEnumerator Move()//picks a random position to move to
    {
        while (true)
        {
            targetPos = new Vector2
                (UnityEngine.Random.Range(xSpawnMin + page * 6, xSpawnMax + page * 6), UnityEngine.Random.Range(ySpawnMin, ySpawnMax));

            float speed = 10;
            // Passes on 51 of 100 rolls; otherwise the creature stays put through the five-second
            // wait.
            if (Random.Range(0, 100) <= 50)
            {
                animator.Play("BeingMove", 0, 0.25f);
                // Dragging pauses the walk, and OnMouseDrag sets targetPos to the current
                // position, so the walk ends once a check finds the creature at that point.
                while (new Vector2(transform.position.x, transform.position.y) != targetPos)
                {
                    if (!dragging)
                    {
                        // Speed is recomputed each frame as remaining distance plus 2, so the walk
                        // slows to 2 units per second near the target.
                        speed = Vector2.Distance(transform.position, targetPos) + 2f;
                        transform.position = Vector2.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
                        transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y - 5) / 10);
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
            yield return new WaitForSeconds(5);
        }
    }

    /// <summary>
    /// Walks back inside the page area after a drag leaves it, then restarts the Move and Produce
    /// coroutines that OnMouseDrag stopped.
    /// </summary>
    IEnumerator MoveAway()//picks a random position to move to
    {
        targetPos = new Vector2
            (UnityEngine.Random.Range(xSpawnMin + page * 6, xSpawnMax + page * 6), UnityEngine.Random.Range(ySpawnMin, ySpawnMax));

        while (new Vector2(transform.position.x, transform.position.y) != targetPos)
        {
            float speed = Vector2.Distance(transform.position, targetPos) + 2f;
            transform.position = Vector2.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(Move());
        StartCoroutine(Produce());

    }

    //drag functions for cursor:
    private void OnMouseDown()//when being is initially clicked on:
    {
        dragging = true;
        animator.Play("BeingMove", 0, 0.25f);
        gameStatus.ChangeCurrency(1, producePower);
        // The offset between creature and cursor lets the drag keep the grab point instead of
        // snapping the creature's centre to the cursor.
        xDif = transform.position.x - camera.ScreenToWorldPoint(Input.mousePosition).x;//the difference between being x and mouse x
        yDif = transform.position.y - camera.ScreenToWorldPoint(Input.mousePosition).y;//the difference between being y and mouse y
    }
    private void OnMouseDrag()//when being is picked up and dragged:
    {
        if (dragging)
        {
            transform.position = new Vector3(camera.ScreenToWorldPoint(Input.mousePosition).x + xDif, camera.ScreenToWorldPoint(Input.mousePosition).y + yDif, (transform.position.y - 5) / 10);
            targetPos = transform.position;
            // These bounds match Move's, shifted by page; on page 1, x must stay strictly between
            // 3.75 and 8.25. Touching a bound drops the creature and ends Move and Produce.
            if (targetPos.x <= xSpawnMin + page * 6 || targetPos.x >= xSpawnMax + page * 6 || targetPos.y <= ySpawnMin || targetPos.y >= ySpawnMax)
            {
                Debug.LogWarning("LEAVING DRAG AREA");
                dragging = false;
                StopAllCoroutines();
                StartCoroutine(MoveAway());                
            }
        }
    }

    //Collider Functions
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Evolver>())
        {
            Evolver otherEvolver = collision.gameObject.GetComponent<Evolver>();
            otherGeneration = otherEvolver.getOtherGeneration();
            // Only a creature of equal generation is recorded as a merge partner.
            if (otherGeneration == generation)
            {
                otherBeing = collision.gameObject.GetComponent<Evolver>();
                otherGeneration = otherBeing.getOtherGeneration();
                currentCollision = collision;
                colliding = true;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Evolver>())
        {
            currentCollision = null;
            colliding = false;
            otherGeneration = -1;
        }
    }
    private void OnMouseUp()
    {
        dragging = false;
        if (currentCollision)
        {
            Evolve();
        }
    }
    void UpdateCollisionInfo()
    {
        otherBeing = currentCollision.gameObject.GetComponent<Evolver>();
        otherGeneration = otherBeing.getOtherGeneration();
        colliding = true;
    }

    void Evolve()
    {
        // Generations are compared again because either creature may have merged with another
        // since they first touched.
        otherGeneration = otherBeing.getOtherGeneration();
        if (generation == otherGeneration)
        {
            Destroy(currentCollision.gameObject);
            generation++;
            // On a new highest generation, stats still hold the previous generation's values;
            // IncreaseStat then adds one point and stores the result for this generation.
            if (generation > gameStatus.getHighestGen())
            {
                upgrade.UpgradeGeneration(gameObject);
                highestGen = generation;
                newHighestGen = true;
                gameStatus.setHighestGen(highestGen);
            }
            else
            {
                newHighestGen = false;
                for (int i = 0; i < 3; i++)
                {
                    // A generation already reached reuses the stats stored at its first upgrade,
                    // so all creatures of that generation share them.
                    stats[i] = gameStatus.GetGenStat(generation, i);
                }
                spriteRenderer.sprite = generationSpritesArray[generation].sprites[gameStatus.getGenSpriteIndex(generation)];
                ApplyStats();
            }
        }
    }

    void ChangePage()
    {
        // Generations 0 to 3 map to page 0, 4 to 6 to page 1, 7 to 9 to page 2, and 10 and up to
        // page 3. For example, two generation-3 creatures merge into generation 4 and move to page
        // 1.
        if(generation <= 3)
        {
            page = 0;
            return;
        }
        else if(generation > 3 && generation <= 6)
        {
            if(page == 1)
            {
                return;
            }
            page = 1;
            changeArea.IncreaseMaxPage(page);
            Debug.Log("Max Page Increased to " + page);
        }
        else if(generation > 6 && generation <= 9)
        {
            if (page == 2)
            {
                return;
            }
            page = 2;
            changeArea.IncreaseMaxPage(page);
        }
        else if(generation > 9)
        {
            if (page == 3)
            {
                return;
            }
            page = 3;
            changeArea.IncreaseMaxPage(page);
        }
        StopAllCoroutines();
        StartCoroutine(GoToPage(page));
        // Only the merge that set a new highest generation moves the view forward one page;
        // clearing the flag stops later stat changes from doing so.
        if(newHighestGen)
        {
            changeArea.NextPage();
            newHighestGen = false;
        }

    }

    IEnumerator GoToPage(int p)
    {
        targetPos = new Vector2(p * 6, 0);
        while (new Vector2(transform.position.x, transform.position.y) != targetPos)
        {
            float speed = Vector2.Distance(transform.position, targetPos);
            // The + 2 is added to the step, not to the speed, so each step covers at least 2 units
            // until the target is closer than that.
            transform.position = Vector2.MoveTowards(transform.position, targetPos, (speed * Time.deltaTime) + 2f);
            yield return new WaitForSeconds(0.01f);
        }
        StartCoroutine(Move());
        StartCoroutine(Produce());

    }
    float getOtherGeneration()
    {
        return generation;
    }

    public void IncreaseStat(bool st, bool sp, bool l)
    {
        if (st)
        {
            stats[0]++;
        }
        else if (sp)
        {
            stats[1]++;
        }
        else if (l)
        {
            stats[2]++;
        }
        // Stats are stored before getGenSpriteIndex runs, because that method derives the sprite
        // from the stored stats and caches it.
        for (int i = 0; i < 3; i++)
        {
            gameStatus.SetGenStat(generation, i, stats[i]);
        }
        genInfoUI.SpawnPanel();
        spriteRenderer.sprite = generationSpritesArray[generation].sprites[gameStatus.getGenSpriteIndex(generation)];
        ApplyStats();
    }

   void ApplyStats()
    {
        producePower = stats[0] + 1;
        // Speed 0 gives a 2 s interval, 1 gives 1 s, and 3 gives 0.5 s.
        produceIntervalTime = 2 / (stats[1] + 1);
        produceExtraChance = (stats[2] + 1) * 20;
        // Luck raises both chance and boost: luck 0 gives 20 and ×4, and luck 1 gives 40 and ×9.
        produceExtraMultiplier = Mathf.Pow((stats[2] + 2), 2);

        ChangePage();
    }

    [System.Serializable]
    public class array
    {
        public Sprite[] sprites = new Sprite[7];
    }
}

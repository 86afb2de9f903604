/*
 * Holds shared state: currency and its text, the highest generation reached, three stats per
 * generation, and a cache of each generation's sprite index. Evolver writes and reads stats here.
 * getGenSpriteIndex derives a sprite from a generation's stats the first time it is asked, so the
 * stats must be stored before that call.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStatus : MonoBehaviour
{
    GenInfoUI genInfoUI;
    //variables:
    [SerializeField] int [] genSpriteIndex = new int[11];
    [SerializeField] Text currencyText;//currency text UI
    [SerializeField] double currency;//currency collected, maximum decided by variable type
    [SerializeField] float highestGeneration;
    public array [] generationStats = new array [11];

    void Start()
    {
        genInfoUI = FindObjectOfType<GenInfoUI>();

        setGenSpriteIndex();
        for (int i = 0; i < 3; i++)
        {
            SetGenStat(0, i, 0);
        }
    }

    void setGenSpriteIndex()
    {
        for(int i = 0; i < genSpriteIndex.Length; i++)
        {
            genSpriteIndex[i] = -1;
        }
    }

    public void setHighestGen(float gen)
    {
        highestGeneration = gen;
    }

    public float getHighestGen()
    {
        return highestGeneration;
    }

    public void SetGenStat(int gen, int stat, float value)
    {
        Debug.Log("Setting stat #" + stat + " of generation " + gen + " to " + value);
        // Throws if gen is outside generationStats, which has one entry per generation from 0 to 10.
        generationStats[gen].stat[stat] = value;
    }

    public float GetGenStat(int gen, int stat)
    {
        return generationStats[gen].stat[stat];
    }

    public int getGenSpriteIndex(int gen)
    {
        Debug.Log("Geting Sprite Index for Generation " + gen);
        int spriteIndex = 0;
        if (genSpriteIndex[gen] >= 0)
        {
            return genSpriteIndex[gen];
        }


        int x = 0;
        int y = 0;
        float temp;
        string tempString;
        float[] tempStatValues = new float[3];
        string[] tempStrings = new string[3];
        tempStrings[0] = "Strength";
        tempStrings[1] = "Speed";
        tempStrings[2] = "Luck";

        for (int i = 0; i < 3; i++)
        {
            tempStatValues[i] = generationStats[gen].stat[i];

        }

        // Two bubble-sort passes order the three values ascending and carry the names along, so
        // index 2 holds the largest. Swaps happen only on >, so ties keep the order Strength,
        // Speed, Luck.
        for (x = 0; x < 2; x++)
        {
            for (y = 0; y < 2 - x; y++)
            {
                if (tempStatValues[y] > tempStatValues[y + 1])
                {
                    temp = tempStatValues[y];
                    tempString = tempStrings[y];
                    tempStatValues[y] = tempStatValues[y + 1];
                    tempStrings[y] = tempStrings[y + 1];
                    tempStatValues[y + 1] = temp;
                    tempStrings[y + 1] = tempString;
                }
            }
        }

        // A largest value above twice the middle one picks a single-stat sprite: 1, 3 or 5. For
        // example, (1, 0, 0) sorts to Speed 0, Luck 0, Strength 1, and 1 > 0 gives index 1.
        if(tempStatValues[2] > tempStatValues[1] * 2)
        {
            if (tempStrings[2] == "Strength")
            {
                spriteIndex = 1;
                Debug.Log("Updating to index 1 in generation " + gen);
            }
            if (tempStrings[2] == "Speed")
            {
                spriteIndex = 3;
            }
            if (tempStrings[2] == "Luck")
            {
                spriteIndex = 5;
            }
        }
        else if(tempStatValues[2] <= tempStatValues[1] * 2 && tempStatValues[1] > tempStatValues[0])
        {
            // A middle value above the smallest picks the sprite for the top two stats as a pair:
            // 2, 4 or 6. For example, (1, 1, 0) pairs Strength with Speed for index 2.
            if (tempStrings[2] == "Strength" && tempStrings[1] == "Speed" || tempStrings[1] == "Strength" && tempStrings[2] == "Speed")
            {
                spriteIndex = 2;
            }
            if (tempStrings[2] == "Speed" && tempStrings[1] == "Luck" || tempStrings[1] == "Speed" && tempStrings[2] == "Luck")
            {
                spriteIndex = 4;
            }
            if (tempStrings[2] == "Luck" && tempStrings[1] == "Strength" || tempStrings[1] == "Luck" && tempStrings[2] == "Strength")
            {
                spriteIndex = 6;
            }
        }
        else if(tempStatValues[2] <= tempStatValues[1] * 2 && tempStatValues[1] == tempStatValues[0])
        {
            // Equal lower values, as with all-zero stats, give index 0.
            spriteIndex = 0;
        }
        // The result is cached, so later stat changes for this generation do not alter its sprite.
        genSpriteIndex[gen] = spriteIndex;
        return spriteIndex;
    }

    public void ChangeCurrency(double sign, double value)
    {
        // sign scales the amount: 1 adds and -1 subtracts, as in BeingSpawner's upgrade purchase.
        currency += sign * value;
        currencyText.text = currency.ToString();
    }

    public double GetCurrency()
    {
        return currency;
    }

     [System.Serializable]
    public class array
    {
        public float[] stat = new float[3];
    }
}

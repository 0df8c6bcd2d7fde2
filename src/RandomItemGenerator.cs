/*
 * Spawns a random item from ItemsToGenerate after a random whole number of seconds, then picks a
 * new delay.
 */
using System;
using UnityEngine;

public class RandomItemGenerator : MonoBehaviour
{
    private float lastItemFall;
    private float nextItemGenerated;

    public GameObject[] ItemsToGenerate;
    public int MinRandomSeconds = 3;
    public int MaxRandomSeconds = 7;
    public Vector2 MinGenerationRange = new Vector2(-7f, -5f);
    public Vector2 MaxGenerationRange = new Vector2(7f, 5f);
    public string ItemName = "DefaultItem";

    protected void Start()
    {
        lastItemFall = Time.time;
        nextItemGenerated = GenerateNextFallTime();
    }

    protected void Update()
    {
        var now = Time.time;

        // Compares the time elapsed since the last spawn, so a delay of 5 spawns the next item
        // just over five seconds after the previous one.
        if (now - lastItemFall > nextItemGenerated)
        {
            GenerateItem(ItemsToGenerate.GetRandomItem(), MinGenerationRange, MaxGenerationRange);

            lastItemFall = now;
            nextItemGenerated = GenerateNextFallTime();
        }
    }

    public static void GenerateItem(GameObject itemToGenerate, Vector2 minRange, Vector2 maxRange)
    {
        var item = Instantiate(itemToGenerate) as GameObject;

        var generateCallback = item.GetCustomComponent<IGeneratable>();
        if (generateCallback != null)
        {
            generateCallback.OnGenerated();
        }

        var x = UnityEngine.Random.Range(minRange.x, maxRange.x);
        var y = UnityEngine.Random.Range(minRange.y, maxRange.y);
        // The random offset is applied on top of the instantiated position, after OnGenerated has
        // run.
        item.transform.Translate(x, y, 0f);
    }

    private float GenerateNextFallTime()
    {
        // The integer Range excludes its maximum, so the defaults give 3 to 6 seconds.
        return UnityEngine.Random.Range(MinRandomSeconds, MaxRandomSeconds);
    }
}

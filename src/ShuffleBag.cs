/*
 * Hands out stored items in random order without repeats until every stored copy has been drawn
 * once, then starts a new cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShuffleBag<T>
{
    public ShuffleBag()
    {
        items = new List<T>();
       
    }

    List<T> items;
    T currentItem;
    public void Add(T item, int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            items.Add(item);
        }
        // Adding restarts the cycle so the new copies can be drawn; an amount of 0 adds nothing
        // but still restarts it.
        currentPosition = items.Count-1;
    }

    int currentPosition = 0;


    public T Next()
    {
        if (items.Count==0) return default(T);

        // At position 0 only items[0] is left undrawn, so it is returned and the cycle restarts.
        // For example, [A,B,C] at position 2 drawing index 0 returns A and leaves [C,B,A] at
        // position 1. Drawing index 1 then returns B and leaves position 0, and the next call
        // returns C and resets the position to 2.
        if (currentPosition <= 0)
        {
            currentPosition = items.Count-1;
            currentItem = items[0];
            return currentItem;
        }

        // The integer overload of Random.Range excludes its upper bound, so pos falls in
        // 0..currentPosition.
        int pos = UnityEngine.Random.Range(0, currentPosition + 1);

        currentItem = items[pos];
        items[pos] = items[currentPosition];
        items[currentPosition] = currentItem;
        currentPosition--;
        return currentItem;
    }

    public bool IsEmpty()
    {
        if (items.Count == 0) return true;
        return false;
    }

    public void Clear()
    {
        items = new List<T>();
        currentPosition = 0;
        currentItem = default(T);
    }

}

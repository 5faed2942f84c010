/*
 * Counts hits that follow one another within resetTime seconds and shows a combo hint from the
 * second hit on.
 */
using UnityEngine;

public class Combo : TextHint
{
    public float resetTime;
    private int count;

    public static Combo combo;

    public int Count { get => count; }

    private void Awake()
    {
        combo = this;
    }

    private void ResetCombos()
    {
        count = 0;
    }

    public void Initiate()
    {
        // Cancelling the pending reset means the count clears only resetTime seconds after the
        // latest hit.
        CancelInvoke("ResetCombos");
        count++;

        if (count > 1)
        {
            Show("Combo x" + count);
        }

        Invoke("ResetCombos", resetTime);
    }

}

/*
 * Draws an integer with one sprite per digit slot, lowest digit first.
 */
using UnityEngine;

public class SpriteNumber : MonoBehaviour
{
    public Sprite[] digitSprites;
    public SpriteRenderer[] myDigits;

    public void SetNumber(int num)
    {
        // Clears every slot first so that a shorter number leaves no stale digits behind.
        for (int i = 0; i < myDigits.Length; i++)
        {
            myDigits[i].sprite = null;
        }

        if (num > 0)
        {
            int index = 0;
            while (num > 0)
            {
                // The rightmost digit goes into slot 0, so 305 fills slots 0, 1 and 2 with 5, 0
                // and 3. Zero or a negative number shows a single 0.
                int digit = num % 10; //Get rightmost digit.
                myDigits[index].sprite = digitSprites[digit];
                num /= 10; //drop the digit we've drawn.
                index++;
            }
        }
        else
        {
            myDigits[0].sprite = digitSprites[0];
        }
    }
}

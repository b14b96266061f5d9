/*
 * Shows a selection index as sprite digits. Digit0 holds the ones digit, and Digit1 is enabled for
 * the tens digit once the index reaches 10. For example, 23 gives "number_02" and "number_03". A
 * digit with no entry, such as a tens value of 12 or a negative remainder, falls back to the entry
 * for 9.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrentSelectedIndexUI : MonoBehaviour {

    public UISprite Digit0;
    public UISprite Digit1;

    readonly Dictionary<int, string> IntegerNameDict = new Dictionary<int, string>() {
        { 0, "number_10" },
        { 1, "number_01" },
        { 2, "number_02" },
        { 3, "number_03" },
        { 4, "number_04" },
        { 5, "number_05" },
        { 6, "number_06" },
        { 7, "number_07" },
        { 8, "number_08" },
        { 9, "number_09" }
    };

    public void SetCurrentIndex(int index)
    {
        if (index >= 10)
        {
            Digit1.enabled = true;
            Digit1.spriteName = getNameFromIndex((int)Mathf.Floor(index / 10.0f)); 
        }
        Digit0.spriteName = getNameFromIndex(index % 10);
    }

    string getNameFromIndex(int index)
    {
        if (IntegerNameDict.ContainsKey(index))
        {
            return IntegerNameDict[index];
        }
        return IntegerNameDict[9];
    }
}

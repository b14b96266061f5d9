/*
 * Shows an integer in a UILabel, updating the text whenever Number is set.
 */
using UnityEngine;

public class CardTag : MonoBehaviour
{
    private int no;

    public int Number
    {
        get
        {
            return no;
        }
        set
        {
            no = value;

            Label.text = string.Format("{0}", value);
        }
    }

    public UILabel Label;
}

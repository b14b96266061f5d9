/*
 * Shows or hides its game object depending on whether it is given a card, and passes that card on
 * to its CardDetailDialog.
 */
using UnityEngine;

public class CardDetail : MonoBehaviour
{
    public CardDetailDialog CardDetailDialog;

    public UITweener Tweener
    {
        get
        {
            return this.CardDetailDialog.Tweener;
        }
    }

    void Update()
    {

    }

    void Awake()
    {

    }

    private BaseCard card;
    public BaseCard Card
    {
        get
        {
            return card;
        }
        set
        {
            // Setting null hides the object, and the dialog receives null too.
            this.gameObject.SetActive(value != null);
            card = value;

            if (CardDetailDialog)
            {
                CardDetailDialog.Card = value;
            }
        }
    }
}

/*
 * Displays a card's icon and tracks presses on it: a release within 0.6 seconds counts as a click,
 * a longer hold opens a detail dialog from Update, and a drag cancels both. Clicks can toggle a
 * selection panel, which reports changes through CheckChanged and mirrors them into the card's
 * isselected flag. Assigning Card loads the icon texture by card type, enables the scale button
 * only when a card is present, clears the selection and drops every CheckChanged subscriber.
 */
using System;
using UnityEngine;

public class UserCard : MonoBehaviour
{
    public enum BgSpriteNames
    {
        cr_ura1,
        cr_ura2,
        cr_ura3,
        cr_ura4,
        cr_ura5
    }

    public enum RareSpriteNames
    {
        cr_b0000,
        cr_b0001,
        cr_b0002,
        cr_b0003,
        cr_b0004,
        cr_b0005,
        cr_b0006,
        cr_b0007,
        cr_b0008
    }

    public enum AttrSpriteNames
    {
        cr_a0002,
        cr_a0000,
        cr_a0001,
        cr_a0003
    }

    public GameObject SelectedPanel;
    public UISprite CenterIcon;
    public UITexture IconAll;
    public UIButtonScale Bs;
    public bool CheckOnClick;
    public event Action<bool> CheckChanged;
    /// <summary>
    /// Invoked on a short click, before any CheckOnClick selection toggle.
    /// </summary>
    public Action Clicked;

    public GameObject DetailDialogPrefab;
    public GameObject Equiped;
    /// <summary>
    /// Awake sets this to a default that shows the detail dialog, and callers may replace it.
    /// Update invokes it on a long press.
    /// </summary>
    public Action OpenDetailDialog;

    private bool ispressed = false;
    private bool isclickstarted = false;
    private float lastpressedtime = 0.0f;

    private BaseCard card;
    private CardDetail carddetail;

    /// <summary>
    /// Press duration threshold in seconds that separates a click from a long press.
    /// </summary>
    private float maxpressactivetime = 0.6f;

    /// <summary>
    /// The scale button starts disabled and is enabled only once a card is assigned.
    /// </summary>
    private void Awake()
    {
        if (Bs != null)
            Bs.enabled = false;
        OpenDetailDialog = delegate
        {
            // The dialog is created once per UserCard, parented under the UI camera and kept
            // hidden until first shown, then reused on later long presses.
            if ((carddetail == null) && DetailDialogPrefab)
            {
                var go = Instantiate(DetailDialogPrefab) as GameObject;
                PrefabController.SetParent(go, UICamera.mainCamera.gameObject);
                carddetail = go.GetComponent<CardDetail>();
                go.SetActive(false);
            }

            if (carddetail)
            {
                carddetail.Card = card;
                // An already active dialog is replayed through its tweener instead of being
                // reactivated.
                if (carddetail.gameObject.activeSelf)
                {
                    carddetail.Tweener.PlayForward();
                }
                else
                {
                    carddetail.gameObject.SetActive(true);
                }
            }
        };
    }


    private void Start()
    {

    }

    private void Update()
    {
        // Example: for a press at 2.0s, the first frame after 2.6s clears ispressed and opens the
        // dialog, so the later release finds ispressed false and fires no click.
        if (ispressed)
        {
            var presstime = Time.time - lastpressedtime;
            if (presstime > maxpressactivetime)
            {
                ispressed = false;
                if ((OpenDetailDialog != null) && isclickstarted)
                {
                    isclickstarted = false;
                    OpenDetailDialog();
                    if (card != null)
                    {
                        card.newcard = false;
                    }
                }
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        // Any drag cancels the pending click and long press, while ispressed still clears on
        // release or timeout.
        isclickstarted = false;
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            ispressed = true;
            isclickstarted = true;
            lastpressedtime = Time.time;
        }
        else
        {
            if (ispressed)
            {
                ispressed = false;

                var presstime = Time.time - lastpressedtime;
                // Example: a press at 2.0s released at 2.5s gives 0.5, which is within 0.6, so it
                // counts as a click.
                if (presstime <= maxpressactivetime)
                {
                    if ((Clicked != null) && isclickstarted)
                    {
                        Clicked();
                    }

                    if (CheckOnClick && isclickstarted)
                    {
                        IsSelected = !IsSelected;
                    }

                    isclickstarted = false;
                }

            }
        }

    }

    public BaseCard Card
    {
        get
        {
            return card;
        }
        set
        {
            card = value;

            // Subscribers are dropped on every assignment, so listeners must subscribe again after
            // setting Card.
            CheckChanged = null;

            if (card != null)
            {
                if (IconAll != null)
                {
                    IconAll.gameObject.SetActive(true);
                }
                // Each type loads from its own texture folder. A type with no case leaves the
                // previous texture on the now active icon.
                switch (card.getCardType())
                {
                    case CardType.Naru:
                        if (IconAll != null)
                        {
                            IconAll.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Naru_icon/" + card.image, true);
                        }
                        break;
                    case CardType.Yaya:
                        if (IconAll != null)
                        {
                            IconAll.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Yaya_icon/" + card.image, true);
                        }
                        break;
                    case CardType.Hana:
                        if (IconAll != null)
                        {
                            IconAll.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Hana_icon/" + card.image, true);
                        }
                        break;
                    case CardType.Tami:
                        if (IconAll != null)
                        {
                            IconAll.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Tami_icon/" + card.image, true);
                        }
                        break;
                    case CardType.Machi:
                        if (IconAll != null)
                        {
                            IconAll.mainTexture = AssetLoader.LoadAsset<Texture>("Texture_Mati_icon/" + card.image, true);
                        }
                        break;
                }
                if (Bs != null)
                    Bs.enabled = true;
            }
            else
            {
                if (IconAll != null)
                {
                    // Hidden here; assigning a card later reactivates the object.
                    IconAll.gameObject.SetActive(false);
                }
                if (Bs != null)
                    Bs.enabled = false;
            }

            // Any assignment, including null, hides the selection panel without raising
            // CheckChanged.
            if (SelectedPanel != null)
            {
                SelectedPanel.SetActive(false);
            }
        }
    }

    public bool IsEquiped
    {
        get
        {
            if (Equiped != null)
            {
                return Equiped.activeSelf;
            }
            return false;
        }
        set
        {
            if (Equiped != null)
            {
                Equiped.SetActive(value);
            }
        }
    }

    public bool IsSelected
    {
        get
        {
            // With no card, the selection always reads false, whatever the panel shows.
            if (card == null)
            {
                return false;
            }

            if (SelectedPanel != null)
            {
                return SelectedPanel.activeSelf;
            }
            return false;
        }
        set
        {
            // The previous state is read first so CheckChanged fires only on a real change and
            // only when subscribers exist. card.isselected is updated only in that case.
            var prevvalue = IsSelected;
            if (value == false)
            {
                if (SelectedPanel != null)
                {
                    SelectedPanel.SetActive(false);
                }

                // prevvalue can be true only when card is non-null, so card is set whenever this
                // branch runs.
                if ((CheckChanged != null) && (prevvalue != value))
                {
                    CheckChanged(false);
                    card.isselected = false;
                }

            }
            else
            {
                if (SelectedPanel != null)
                {
                    SelectedPanel.SetActive(true);
                }

                if ((CheckChanged != null) && (prevvalue != value))
                {
                    CheckChanged(true);
                    if (card != null)
                    {
                        card.isselected = true;
                    }
                }
            }
        }
    }
}

/*
 * Drives five character animators through a shared pose sequence. Start gives each one a deck
 * card, with the leader in the middle slot. If the deck or any of its cards is null, fixed dummy
 * types are used instead. ChangePose moves every character to the next Status, but only when
 * WaitAnimReady has let MinDelayBetweenAnim seconds pass since the last change.
 */
using UnityEngine;
using System.Collections;

public class GirlsAnim : MonoBehaviour {

    // Sequence
    public enum Status
    {
        Standing = 0,
        Jump1,
        Jump2,
        Jump3,
        Jump4,
        Anime6_9,
        Jump10_4,
    }
    private Status currentStatus;

    public GirlAnim[] girls;

    public float MinDelayBetweenAnim = 0.5f;
    private bool isAnimReady = true;

	void Awake () 
    {
        currentStatus = Status.Standing;
	}

    void Start()
    {
        // Indexes 0 to 4 are written, so girls needs at least five entries.
        if (TELDAZAUser.GameDeck != null && TELDAZAUser.GameDeck.DeckCard1 != null && TELDAZAUser.GameDeck.DeckCard2 != null &&
            TELDAZAUser.GameDeck.DeckCard3 != null && TELDAZAUser.GameDeck.DeckCard4 != null && TELDAZAUser.GameDeck.LeaderCard != null)
        {
            girls[0].card = TELDAZAUser.GameDeck.DeckCard1;
            girls[1].card = TELDAZAUser.GameDeck.DeckCard2;
            girls[2].card = TELDAZAUser.GameDeck.LeaderCard;
            girls[3].card = TELDAZAUser.GameDeck.DeckCard3;
            girls[4].card = TELDAZAUser.GameDeck.DeckCard4;
        }
        else
        {
            girls[0].DummySetting(CardType.Machi);
            girls[1].DummySetting(CardType.Tami);
            girls[2].DummySetting(CardType.Yaya);
            girls[3].DummySetting(CardType.Hana);
            girls[4].DummySetting(CardType.Naru);
        }
    }

    public bool CanChangePos()
    {
        return isAnimReady;
    }

    IEnumerator WaitAnimReady()
    {
        isAnimReady = false;
        yield return new WaitForSeconds(MinDelayBetweenAnim);
        isAnimReady = true;
    }

    public void ChangePose()
    {
        // Calls that arrive during the cooldown are dropped, not queued.
        if (!CanChangePos()) return;

        StartCoroutine(WaitAnimReady());

        Status nextStatus;
        // After Jump10_4 the sequence wraps to Jump1, so Standing is only the starting pose and is
        // never returned to.
        if (currentStatus == Status.Jump10_4)
        {
            nextStatus = Status.Jump1;
        }
        else
        {
            nextStatus = currentStatus + 1;
        }

        foreach (var girl in girls)
        {
            girl.ChangePose(nextStatus);
        }

        currentStatus = nextStatus;
    }
}

/*
 * Starts a 1.5-second screen transition to the MyPage scene when the button is clicked.
 */
using UnityEngine;
using System.Collections;

public class TapStart : MonoBehaviour
{
    public void ButtonClicked()
    {
        StartCoroutine(_ButtonClicked());
    }

    IEnumerator _ButtonClicked()
    {
        ScreenTransition.LoadLevel("MyPage", 1.5f);
        // The coroutine ends right after requesting the transition.
        yield break;
    }
}

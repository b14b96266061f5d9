/*
 * Offers a close button that reverses the tween and then destroys this object, plus two buttons
 * that ask MyPageController to replace the current dialog with its event or normal ranking prefab.
 */
using UnityEngine;


public class EventRankTransition : MonoBehaviour
{
    /// Tweener
    public UITweener Tweener;

    #region 突破ボタン

    /// 突破演出 >> Close
    private void closeButtonClick()
    {
        // SE再生
        TELDAZASoundMaster.Cancel();

        // Registered before playing so the destroy fires when the reverse tween finishes.
        EventDelegate.Add(this.Tweener.onFinished, () => { DestroyObject(gameObject); });
        this.Tweener.PlayReverse();

    }

    private void EventRankingButtonClick()
    {
        SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.EventRanking, SimpleSingleton<MyPageController>.GetInstance.EventRankingPrefab);
    }

    private void NormalRankingButtonClick()
    {
        SimpleSingleton<MyPageController>.GetInstance.ChangeDialog(MyPageController.ButtonState.Ranking, SimpleSingleton<MyPageController>.GetInstance.RankingPrefab);
    }

    #endregion
}

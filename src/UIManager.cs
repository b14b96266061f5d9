/*
 * Singleton that holds scene references to the game screen's UI components. It has no logic of its
 * own, and other scripts reach the panels through it.
 */
using UnityEngine;

public class UIManager : SimpleSingleton<UIManager>
{
    public Camera UICamera;
    public UIRoot UIRoot;

    public ComboUI ComboUI;
    public Transform TMPObjRoot;

    public ScoreUI ScoreUI;
    public FeverUI FeverUI;
    public ScenePointUI ScenePointUI;
    public TimeUpPanel TimeUpPanel;
    public CountDownAnim CountDownAnim;
    public FeverGaugeTop FeverGaugeTop;
    public GameObject AlphaBG;
    public UILabel OmakeLabel;
    public UILabel OmakeLeLabel;
}

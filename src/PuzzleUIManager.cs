/*
 * Converts the mouse position into the UI root's coordinate space. It goes from screen to viewport
 * through the main camera and from viewport back to screen through the UI camera. It then scales
 * both axes by the root's manual width over the screen width and subtracts fixed offsets of 360
 * and 640.
 */
using UnityEngine;

public class PuzzleUIManager : SimpleSingleton<PuzzleUIManager>
{
    public Camera UICamera;
    public UIRoot UIRoot;

    // ルートオブジェクト（子オブジェクトに、ツイーンアニメーションで使用するオブジェクトを集約するのが前提）
    public Transform TMPRoot;
    public GameStartUI GameStartUI;
    public GameObject FeverBackground;
    public BoardScoreUI BoardScoreUI;

    public Vector3 getMousePosInNGUISpace()
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToViewportPoint(mousePos);
        mousePos = this.UICamera.ViewportToScreenPoint(mousePos);
        // Both axes use this width-based ratio. For example, with a manual width of 720 on a
        // 1440-pixel screen the ratio is 0.5, and where both cameras cover the screen, screen
        // point (720, 1280) maps to (0, 0).
        float ratioMatter = (float)this.UIRoot.manualWidth / (float)Screen.width;
        mousePos.x *= ratioMatter;
        mousePos.y *= ratioMatter;
        mousePos.x -= 360;
        mousePos.y -= 640;

        return mousePos;
    }

}

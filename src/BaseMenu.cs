/*
 * Declares a component on the MyPageController singleton base with an empty Start.
 */
using UnityEngine;

public class BaseMenu : SimpleSingleton<MyPageController>
{
    private void Start()
    {
    }
}

/*
 * Link button that opens a fixed store page through Application.OpenURL.
 */
using UnityEngine;

public class SE_UILink : UI_Element
{
    public void OnSkeletonLinkBtnClick()
    {
        Application.OpenURL("market://details?id=com.mellaren.roguelike.shooter.dungeon");
    }
}

using UnityEngine;

public class SE_UILink : UI_Element
{
    public void OnSkeletonLinkBtnClick()
    {
        string link = "market://details?id=com.mellaren.roguelike.shooter.dungeon";
        
        Application.OpenURL(link);
    }
}

using UnityEngine;

/// <summary>
/// Skin of a creature in the soccer event, with the event's ball skins.
/// </summary>
public class Soccer_Skin : SkinController
{
    public SkinType GetSkinType()
    {
        return type;
    }
}

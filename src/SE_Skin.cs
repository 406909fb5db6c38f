using UnityEngine;

/// <summary>
/// Skin of a creature in the skeleton event, with the event's skins.
/// </summary>
public class SE_Skin : SkinController
{
    public SkinType GetSkinType()
    {
        return type;
    }
}

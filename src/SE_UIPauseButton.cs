/*
 * Pause-button screen that has only the base SE_UIScreen show and hide behaviour.
 */
using UnityEngine;

public class SE_UIPauseButton : SE_UIScreen
{
}

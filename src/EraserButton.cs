/*
 * Eraser toggle button that adds nothing to UIToggleButton.
 */
using UnityEngine;

public class EraserButton : UIToggleButton
{
}

/*
 * Extends UIButton with one public ScrollData field set from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerTab : UIButton {
	
	public ScrollData m_ScrollData;
}

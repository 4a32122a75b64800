// Stand-in for 2D Toolkit's UI (tk2d): a plain holder of the scroll area's length.
using UnityEngine;

public class tk2dUIScrollableArea : Component {
	public float ContentLength;
}

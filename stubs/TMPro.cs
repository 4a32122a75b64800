// Stand-in for TextMesh Pro (TMPro): plain holders of the text members that the scripts use.
using UnityEngine;

namespace TMPro {

	public class TMP_FontAsset : Object {
	}

	public class TextMeshPro : Component {
		public string text = "";
		public Color color;
		public TMP_FontAsset font;
	}
}

// Stand-in for UnityEngine.UI: a Text holds its text and colour for the scripts and for `screen`.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
		public Color color = Color.white;
	}
}

// Stand-in for the EasyFontTextMesh text-mesh plug-in, which is not here: it holds the text that it
// would draw.
public class EasyFontTextMesh : UnityEngine.MonoBehaviour {
	public string Text;
}

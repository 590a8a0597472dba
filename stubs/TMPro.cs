// Stand-in for TextMesh Pro (TMPro), not the package: a text is its string and colour, an input field its string.
namespace TMPro
{
using UnityEngine;

public class TMP_Text : Behaviour
{
	public string text = "";

	public Color color = Color.white;
}

public class TMP_InputField : Behaviour
{
	public string text = "";
}
}

// Stand-in for Unity UI (UnityEngine.UI), not the package: a button is its own click event, an image its colour.
namespace UnityEngine.UI
{
using UnityEngine.Events;

public class Button : Behaviour
{
	public UnityEvent onClick { get; } = new UnityEvent();
}

public class Image : Behaviour
{
	public Color color = Color.white;
}
}

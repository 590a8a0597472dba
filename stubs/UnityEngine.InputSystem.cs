// Stand-in for the Input System, not the package: actions on keyboard paths, and a keyboard to press and release.
namespace UnityEngine.InputSystem
{
using System.Collections.Generic;

public class InputActionAsset : Object
{
}

public class InputAction
{
	private readonly string binding;

	private bool enabled;

	public InputAction(string name, string binding)
	{
		this.binding = binding;
	}

	// Enabled, and its control held.
	public bool triggered => enabled && InputSystem.held.Contains(binding);

	public bool IsPressed() => triggered;

	public void Enable() => enabled = true;

	public void Disable() => enabled = false;
}

public static class InputSystem
{
	internal static readonly HashSet<string> held = new HashSet<string>();

	public static void Press(string path) => held.Add(path);

	public static void Release(string path) => held.Remove(path);
}
}

namespace DungeonDelvers.Input
{
using UnityEngine.InputSystem;

// What Unity generates from the input actions asset, cut to the actions the scripts read.
public class InputActions
{
	public PlayerActions Player { get; } = new PlayerActions();

	public class PlayerActions
	{
		public InputAction Jump { get; } = new InputAction("Jump", "<Keyboard>/space");

		public InputAction Sprint { get; } = new InputAction("Sprint", "<Keyboard>/leftShift");

		public void Enable()
		{
			Jump.Enable();
			Sprint.Enable();
		}

		public void Disable()
		{
			Jump.Disable();
			Sprint.Disable();
		}
	}
}
}

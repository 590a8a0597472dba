/*
 * Each frame, Update checks ground contact, then updates vertical velocity for jumping and
 * gravity, then picks walk or sprint speed. The jump step relies on this frame's ground result.
 * InputActions is created in whichever of Start or OnEnable runs first, and its Player map is
 * enabled and disabled along with the component.
 */
namespace DungeonDelvers.BaseNetwork
{

using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using DungeonDelvers.Input;

public class PlayerController : MonoBehaviour
{
	[SerializeField] private InputActionAsset inputActionsAsset;

	// cinemachine
	[SerializeField] private CinemachineVirtualCamera _mainCamera;

	// input
	private InputActions _input;

	public LayerMask GroundLayers;


	public float MoveSpeed = 2.0f;
	public float SprintSpeed = 5.335f;
	public float RotationSmoothTime = 0.12f;
	public float JumpHeight = 1.2f;

	[Tooltip("The character uses its own gravity value. The engine default is -9.81f")]
	public float Gravity = -15.0f;

	[Tooltip("Time required to pass before being able to jump again. Set to 0f to instantly jump again")]
	public float JumpTimeout = 0.50f;

	[Tooltip("Time required to pass before entering the fall state. Useful for walking down stairs")]
	public float FallTimeout = 0.15f;

	public bool Grounded = true;

	[Tooltip("Useful for rough ground")]
	public float GroundedOffset = -0.14f;

	[Tooltip("The radius of the grounded check. Should match the radius of the CharacterController")]
	public float GroundedRadius = 0.28f;

	// player
	private float _speed;
	private float _animationBlend;
	private float _targetRotation;
	private float _rotationVelocity;
	private float _verticalVelocity;
	private float _terminalVelocity = 53.0f;

	// timeout deltatime
	private float _jumpTimeoutDelta;
	private float _fallTimeoutDelta;
	private float targetSpeed;

	private CharacterController _controller;

	public void Start()
	{
		// OnEnable runs before Start, so this check keeps the actions enabled there instead of
		// replacing them with a disabled set.
		if (_input == null)
		{
			_input = new InputActions();
		}
		_controller = GetComponent<CharacterController>();
	}

	public void OnEnable()
	{
		if (_input == null)
		{
			_input = new InputActions();
		}
		_input.Player.Enable();
	}

	public void OnDisable()
	{
		_input.Player.Disable();
	}


	private void CheckGrounded()
	{
		// With the default offset of -0.14, the sphere centre sits 0.14 above the transform,
		// because the offset is subtracted.
		Vector3 spherePosition =
			new Vector3(transform.position.x, transform.position.y - GroundedOffset,
				transform.position.z);
		Grounded = Physics.CheckSphere(spherePosition, GroundedRadius, GroundLayers,
			QueryTriggerInteraction.Ignore);
	}

	private void JumpAndGravity()
	{
		if (Grounded)
		{
			// reset the fall timeout timer
			_fallTimeoutDelta = FallTimeout;

			// stop our velocity dropping infinitely when grounded
			if (_verticalVelocity < 0.0f)
			{
				// A jump in the same frame overrides this value; with the defaults it sets
				// sqrt(1.2 × 2 × 15) = 6.
				_verticalVelocity = -2f;
			}


			// Jump
			if (_input.Player.Jump.triggered && _jumpTimeoutDelta <= 0.0f)
			{
				// H * -2 * G = how much velocity needed to reach desired height
				_verticalVelocity = Mathf.Sqrt(JumpHeight * -2f * Gravity);

			}

			// jump timeout
			if (_jumpTimeoutDelta >= 0.0f)
			{
				// The cooldown counts down only while grounded and resets while airborne, so it
				// measures time since landing.
				_jumpTimeoutDelta -= Time.deltaTime;
			}
		}
		else
		{
			// reset the jump timeout timer
			_jumpTimeoutDelta = JumpTimeout;

			// fall timeout
			if (_fallTimeoutDelta >= 0.0f)
			{
				_fallTimeoutDelta -= Time.deltaTime;
			}
		}


		if (_verticalVelocity < _terminalVelocity)
		{
			// Gravity is negative, so velocity drops each frame; at 60 frames per second the
			// default takes off 0.25 per frame.
			_verticalVelocity += Gravity * Time.deltaTime;
		}
	}

	private void Move()
	{
		// Only the target speed is chosen here: 5.335 while Sprint is held and 2 otherwise.
		targetSpeed = _input.Player.Sprint.IsPressed() ? SprintSpeed : MoveSpeed;
		Debug.Log(targetSpeed);
	}

	public void Update()
	{
		CheckGrounded();
		JumpAndGravity();
		Move();


	}


}
}

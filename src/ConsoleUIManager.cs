/*
 * Mirrors every Unity log message into an on-screen list that persists across scene loads. Awake
 * keeps a single instance and hooks the log event and both buttons. Each message adds a coloured
 * row and raises the container height by a fixed step, and the oldest row is dropped once the
 * count passes maxConsoleInputs. The clear button empties the list, and the hide button toggles
 * the display.
 */
namespace DungeonDelvers.BaseNetwork
{
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConsoleUIManager : MonoBehaviour
{
	[SerializeField] private GameObject consoleDisplaySingle;
	[SerializeField] private RectTransform container;
	[SerializeField] private int maxConsoleInputs;

	[SerializeField] private Button clearListButton;
	[SerializeField] private Button hideConsoleManagerButton;

	[SerializeField] private GameObject consoleDisplayContainer;

	private readonly List<GameObject> consoleInputs = new List<GameObject>();

	private Vector2 containerSizeDelta;

	private float originalHeight;

	private GameObject displayToBeRemoved;

	private bool isError;

	private TMP_Text displayText;

	public static ConsoleUIManager Instance
	{
		get; private set;
	}

	private bool isActive = true;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(gameObject);
		}

		containerSizeDelta = container.sizeDelta;
		// This is the fixed height of one row, and every add or trim moves the container height by
		// exactly this amount.
		originalHeight = 75f;

		Application.logMessageReceived += OnLogMessageRecieved;

		clearListButton.onClick.AddListener(OnClearListButtonClick);
		hideConsoleManagerButton.onClick.AddListener(OnSetShowOrHide);
		DontDestroyOnLoad(gameObject);
	}

	private void OnSetShowOrHide()
	{
		if (!isActive)
		{
			isActive = true;
			consoleDisplayContainer.SetActive(true);
			hideConsoleManagerButton.GetComponentInChildren<TMP_Text>().text = "X";
		}
		else
		{
			isActive = false;
			consoleDisplayContainer.SetActive(false);
			hideConsoleManagerButton.GetComponentInChildren<TMP_Text>().text = "V";
		}
	}

	private void OnClearListButtonClick()
	{
		foreach (GameObject display in consoleInputs)
		{
			Destroy(display);
		}

		// The height drops to zero here, not back to the size read in Awake.
		containerSizeDelta.y = 0;
		container.sizeDelta = containerSizeDelta;
		consoleInputs.Clear();
	}

	private void OnDisable()
	{
		Application.logMessageReceived -= OnLogMessageRecieved;
		clearListButton.onClick.RemoveListener(OnClearListButtonClick);
		hideConsoleManagerButton.onClick.RemoveListener(OnSetShowOrHide);
	}

	private void OnLogMessageRecieved(string condition, string stackTrace, LogType type)
	{
		// Only Error and Exception rows turn red; Warning and Assert rows stay white.
		isError = type == LogType.Error || type == LogType.Exception;

		GameObject display = Instantiate(consoleDisplaySingle, container.transform);

		displayText = display.GetComponentInChildren<TMP_Text>();

		// A row without a TMP_Text child is discarded before it is counted, so neither the list
		// nor the height includes it.
		if (displayText == null)
		{
			Destroy(display);
			return;
		}

		displayText.text = condition;
		displayText.color = isError ? Color.red : Color.white;
		consoleInputs.Add(display);
		containerSizeDelta.y += originalHeight;



		// Example with maxConsoleInputs 3: the fourth message raises the height to 300, then
		// removing the oldest row brings it back to 225.
		if (consoleInputs.Count > maxConsoleInputs)
		{
			displayToBeRemoved = consoleInputs[0];
			consoleInputs.RemoveAt(0);

			Destroy(displayToBeRemoved);
			containerSizeDelta.y -= originalHeight;
		}

		container.sizeDelta = containerSizeDelta;
	}
}
}

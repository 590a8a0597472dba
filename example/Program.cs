// The start, playing the engine: the scene the editor would hold, then a session. "==" lines read the screen.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using DungeonDelvers.BaseNetwork;
using Steamworks.Data;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Builds in code the hierarchy the game's scripts expect: the UI and network nodes under Root, and
/// the prefabs under a separate Prefabs root. Serialized fields are filled by reflection before any
/// behaviour wakes, and the tests and Main drive the scene through Buttons and the exposed nodes.
/// </summary>
public class Scene
{
	public GameObject Root = new GameObject("Scene"), Prefabs = new GameObject("Prefabs"), Panel, PartyCard;

	public RectTransform Rows, Cards;

	public TMP_Text HideLabel;

	public TMP_InputField LobbyName;

	public JoinLobbyManager Lobbies;

	public PlayerSpawnManager Spawner;

	// The host's options and "submit", the console's "clear" and "hide".
	public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

	public Scene()
	{
		// Prefabs stays inactive, so prefab behaviours never Awake, Update or show up in
		// FindObjectsOfType; only their instantiated copies run.
		Prefabs.SetActive(false);
		// While Root is inactive, AddComponent wakes nothing, so Add can set each component's
		// fields before its Awake or OnEnable.
		Root.SetActive(false);

		// The console's row prefab holds one text per logged line.
		GameObject row = Text("Row", Prefabs).gameObject;
		GameObject console = Node("Console", Root);
		Panel = Node("Panel", console);
		Rows = (RectTransform)Node("Rows", Panel).transform;
		Button hide = Button("hide", console);
		HideLabel = Add<TMP_Text>(Node("Label", hide.gameObject), "text", "X");
		// With maxConsoleInputs 4, the tests expect only the last four lines to stay.
		Add<ConsoleUIManager>(console, "consoleDisplaySingle", row, "container", Rows, "maxConsoleInputs", 4,
			"clearListButton", Button("clear", console), "hideConsoleManagerButton", hide, "consoleDisplayContainer", Panel);

		GameObject card = Node("LobbyCard", Prefabs);
		((RectTransform)card.transform).sizeDelta = new Vector2(400, 100);
		Add<LobbyDisplaySingleManager>(card, "JoinLobbyButton", Add<Button>(Node("Join", card)), "LobbyName", Text("Name", card),
			"Difficulty", Text("Difficulty", card), "PlayerCount", Text("Players", card));

		PartyCard = Node("PartyCard", Prefabs);
		// The tests read readyImage: red when not ready, green when ready.
		Add<PartyDisplaySingle>(PartyCard, "playerName", Text("Name", PartyCard), "readyImage", Add<Image>(Node("Ready", PartyCard)));

		GameObject player = Node("Player", Prefabs);
		GameObject view = Node("Camera", player);
		CinemachineVirtualCamera camera = Add<CinemachineVirtualCamera>(view);
		Add<NetworkObject>(player);
		Add<CharacterController>(player);
		// The listener starts off; the tests expect only the owner's copy to switch it on.
		Add<PlayerCameraManager>(player, "_camera", camera, "_audioListener", Add<AudioListener>(view, "enabled", false));
		// Any nonzero mask lets the stub's CheckSphere find the ground; a mask of 0 never would.
		Add<PlayerController>(player, "_mainCamera", camera, "GroundLayers", new LayerMask(1));

		GameObject network = Node("Network", Root);
		Add<NetworkManager>(network);
		// With lobbySize 2, a lobby holds its creator and one joiner, so a second join is refused
		// as full.
		Add<SteamNetworkManager>(network, "lobbySize", 2);
		Spawner = Add<PlayerSpawnManager>(network, "playerPrefab", player);
		Add<PersistentPlayerManager>(Node("SteamPlayer", Root));

		GameObject host = Node("Host", Root);
		LobbyName = Add<TMP_InputField>(Node("LobbyName", host));
		// Each option fills a field named option + "Button" on HostLobbyManager and is registered
		// under its own name for Click.
		string[] options = { "private", "public", "easy", "medium", "hard", "legendary", "submit" };
		Add<HostLobbyManager>(host, options.SelectMany(option => new object[] { option + "Button", Button(option, host) })
			.Append("lobbyNameInput").Append(LobbyName).ToArray());

		GameObject join = Node("Join", Root);
		Cards = (RectTransform)Node("Cards", join).transform;
		Lobbies = Add<JoinLobbyManager>(join, "lobbyDisplaySingle", card, "container", Cards.gameObject);

		// Wakes every behaviour under Root depth-first: Console, then Network, SteamPlayer, Host
		// and Join. NetworkManager therefore sets Singleton before the later nodes awake.
		Root.SetActive(true);
	}

	/// <summary>
	/// Clicks run in the order given; an unregistered name throws KeyNotFoundException.
	/// </summary>
	public void Click(params string[] buttons)
	{
		foreach (string button in buttons)
			Buttons[button].onClick.Invoke();
	}

	/// <summary>
	/// Gives the text of the newest console row; it throws when the console has no rows.
	/// </summary>
	public string LastLog => Shown(Rows.GetChild(Rows.childCount - 1));

	/// <summary>
	/// Joins every text in the container's subtree, parent before children; a lobby card reads, for
	/// example, "Caves | Legendary | 1/2".
	/// </summary>
	public string Shown(Component container) => string.Join(" | ", container.GetComponentsInChildren<TMP_Text>().Select(text => text.text));

	/// <summary>
	/// A button drawn wider than 1 counts as selected, as in "public x1.4, easy x1.4".
	/// </summary>
	public string Selected() => string.Join(", ", Buttons.Where(button => button.Value.transform.localScale.x > 1)
		.Select(button => $"{button.Key} x{button.Value.transform.localScale.x}"));

	/// <summary>
	/// A repeated name replaces the earlier button in Buttons.
	/// </summary>
	private Button Button(string name, GameObject parent) => Buttons[name] = Add<Button>(Node(name, parent));

	private static TMP_Text Text(string name, GameObject parent) => Add<TMP_Text>(Node(name, parent));

	private static GameObject Node(string name, GameObject parent)
	{
		GameObject node = new GameObject(name);
		node.transform.SetParent(parent.transform);
		return node;
	}

	// Adds a component with its serialized fields set from name, value pairs.
	private static T Add<T>(GameObject node, params object[] fields) where T : Component, new()
	{
		T component = node.AddComponent<T>();
		// Fields come in name, value pairs, so an odd count or a name T lacks throws. Lookup is on
		// T alone, so private fields of a base class are not found.
		for (int i = 0; i < fields.Length; i += 2)
			typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
		return component;
	}
}

public static class Program
{
	public static void Main()
	{
		Scene scene = new Scene();
		// The first frame runs every Start before any lobby exists.
		Application.RunFrame();
		// The host is not listening yet, so a test expects this spawn to create no player.
		scene.Spawner.SpawnPlayerServerRpc(0, "Too early");
		Say($"1. cards: {scene.Cards.childCount}; 2. players before hosting: {Object.FindObjectsOfType<PlayerController>().Length}");

		// Clicking Hard twice shows whether reselecting an option keeps it.
		scene.Click("private", "hard", "hard");
		Say("3. Private, Hard, Hard: " + scene.Selected());
		scene.LobbyName.text = "Crypt Crawl";
		// The stub's query returns only public, joinable lobbies, so a lobby hosted as private
		// never becomes a card.
		scene.Click("submit", "public", "legendary");
		Say("Submit, Public, Legendary: " + scene.Selected());
		scene.LobbyName.text = "Goblin Caves";
		scene.Click("submit");
		Say("Submit; host listening: " + NetworkManager.Singleton.IsListening);

		Cards(scene, "4. Refresh");
		// GetChild(0) throws if the refresh listed no card.
		GameObject card = scene.Cards.GetChild(0).gameObject;
		card.GetComponentInChildren<Button>().onClick.Invoke();
		Say("5. Join; card shown: " + card.activeSelf);
		// With lobbySize 2, the first join filled the lobby, so this second click meets
		// RoomEnter.Full.
		Cards(scene, "Refresh");
		scene.Cards.GetChild(0).GetComponentInChildren<Button>().onClick.Invoke();

		// The copy is made under the active Root, so the card's behaviours awake on instantiation.
		PartyDisplaySingle member = Object.Instantiate(scene.PartyCard, scene.Root.transform).GetComponent<PartyDisplaySingle>();
		member.SetCard("Goblin Slayer", false);
		Image ready = member.GetComponentInChildren<Image>();
		Say($"6. {scene.Shown(member)}: {ready.color}");
		member.SetReady(true);
		Say("ready: " + ready.color);

		scene.Spawner.SpawnPlayerServerRpc(NetworkManager.Singleton.LocalClientId, "Host player");
		// (0, 0.7071, 0, 0.7071) is a 90° turn about y.
		scene.Spawner.SpawnPlayerWithTransformServerRpc(1, "Client 1 player", new Vector3(5, 0, 2), new Quaternion(0, 0.7071f, 0, 0.7071f));
		// Runs Start on the new players before their cameras are read.
		Application.RunFrame();
		foreach (PlayerCameraManager player in Object.FindObjectsOfType<PlayerCameraManager>())
			Say($"7. {player.gameObject.name} at {player.transform.position}: camera priority " +
				$"{player.GetComponentInChildren<CinemachineVirtualCamera>().Priority}, listener {player.GetComponentInChildren<AudioListener>().enabled}");
		Say("persistent player: " + Object.FindObjectsOfType<PersistentPlayerManager>()[0].gameObject.name);

		// Objects are found in creation order, so [0] is the host's player and [1] the client's.
		PlayerController[] players = Object.FindObjectsOfType<PlayerController>();
		Object.Destroy(players[1].gameObject);
		// The empty strings match no binding, which gives frames with no input.
		string[] keys = { "", "<Keyboard>/space", "<Keyboard>/leftShift", "" };
		for (int i = 0; i < keys.Length; i++)
		{
			// Each step starts on the ground except the last, which is lifted to y 2 to read an
			// airborne frame.
			players[0].transform.position = new Vector3(0, i == 3 ? 2 : 0, 0);
			InputSystem.Press(keys[i]);
			Application.RunFrame();
			// The key is released after the frame, so it counts for exactly one Update.
			InputSystem.Release(keys[i]);
			Say($"8. y {players[0].transform.position.y}, {keys[i]}: Grounded {players[0].Grounded}, speed {scene.LastLog}");
		}

		Debug.LogError("Something went wrong");
		foreach (TMP_Text row in scene.Rows.GetComponentsInChildren<TMP_Text>())
			Say($"9. row {row.text}: {row.color}");
		scene.Click("clear");
		Say($"Clear: {scene.Rows.childCount} rows, height {scene.Rows.sizeDelta.y}");
		for (int i = 0; i < 2; i++)
		{
			scene.Click("hide");
			Say($"Hide: {scene.HideLabel.text}, panel shown: {scene.Panel.activeSelf}");
		}
	}

	private static void Say(string line) => System.Console.WriteLine("== " + line);

	private static void Cards(Scene scene, string step)
	{
		scene.Lobbies.Refresh();
		Application.RunFrame();
		Say($"{step}: list height {scene.Cards.sizeDelta.y}, cards: " + scene.Shown(scene.Cards));
	}
}

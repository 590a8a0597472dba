/*
 * Runs each xUnit fact on a fresh Scene, which the test class builds in its constructor and tears
 * down in Dispose. Parallel runs are turned off because the stubs keep static state: the object
 * list, the lobbies, the held keys and NetworkManager.Singleton. The helpers host a lobby through
 * the host UI, join the first listed card, or start the host and spawn players. The facts then
 * read console rows, cards and components to check what the scripts did.
 */
using System.Linq;
using System.Threading.Tasks;
using DungeonDelvers.BaseNetwork;
using Steamworks;
using Steamworks.Data;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on the example's scene, reads logs off its console and leaves no object or lobby behind.
public class Tests : System.IDisposable
{
	private readonly Scene scene = new Scene();

	public void Dispose()
	{
		// Passing true includes inactive roots, such as Prefabs. The test uses "is null" rather
		// than the overloaded ==, so it picks true roots. Destroyed objects compare equal to null,
		// so a static instance left over from the last test, such as SteamNetworkManager.Instance,
		// gives way to the next scene's instance.
		foreach (Transform root in Object.FindObjectsOfType<Transform>(true).Where(transform => transform.parent is null))
			Object.Destroy(root.gameObject);
		// Clears every lobby, so the next test's lobby ids start again at 1 and no lobby is listed
		// from before.
		SteamClient.Shutdown();
	}

	private Lobby[] Host(params string[] clicks)
	{
		scene.LobbyName.text = "Caves";
		scene.Click(clicks.Append("submit").ToArray());
		// The stub's query answers null when no public, joinable lobby exists; this helper turns
		// that into an empty array.
		return new LobbyQuery().RequestAsync().Result ?? new Lobby[0];
	}

	// Lists the cards, starts them and clicks the first one's Join.
	private GameObject Join()
	{
		Application.RunFrame();
		Application.RunFrame();
		// GetChild(0) throws when the frames listed no card.
		GameObject card = scene.Cards.GetChild(0).gameObject;
		card.GetComponentInChildren<Button>().onClick.Invoke();
		return card;
	}

	private T Spawn<T>(params ulong[] clients)
	{
		// Spawns are ignored while the host is not listening (see the fact below), so the helper
		// starts the host first. FindObjectsOfType returns objects in creation order, so [0] is
		// the first client's player.
		NetworkManager.Singleton.StartHost();
		foreach (ulong client in clients)
			scene.Spawner.SpawnPlayerServerRpc(client, "Player " + client);
		return Object.FindObjectsOfType<T>()[0];
	}

	[Fact]
	public void TheConsoleKeepsTheLastRowsErrorsInRedUntilCleared()
	{
		// Logs five lines into a console that keeps four, so "1" is dropped. The test expects a
		// height of 300 for the four rows left.
		for (int i = 1; i <= 4; i++)
			Debug.Log(i);
		Debug.LogError("broken");
		Assert.Equal(("2 | 3 | 4 | broken", 300f), (scene.Shown(scene.Rows), scene.Rows.sizeDelta.y));
		// Skip(2) keeps the last two rows: "4" in white as a plain log and "broken" in red as an
		// error.
		Assert.Equal(new[] { Color.white, Color.red }, scene.Rows.GetComponentsInChildren<TMPro.TMP_Text>().Select(row => row.color).Skip(2));
		scene.Click("clear");
		Assert.Equal((0, 0f), (scene.Rows.childCount, scene.Rows.sizeDelta.y));
	}

	[Fact]
	public void HideTogglesTheConsoleAndItsLabel()
	{
		scene.Click("hide");
		Assert.Equal(("V", false), (scene.HideLabel.text, scene.Panel.activeSelf));
		scene.Click("hide");
		Assert.Equal(("X", true), (scene.HideLabel.text, scene.Panel.activeSelf));
	}

	[Fact]
	public void SubmitStartsTheHostAndListsOnlyPublicLobbies()
	{
		// The private lobby is hosted but never listed. The public one comes second, so only it is
		// returned.
		Assert.Empty(Host("private"));
		Lobby lobby = Assert.Single(Host("public", "hard"));
		// The test expects Hard stored as "3", the creator as the only member, and lobbySize 2 as
		// the maximum.
		Assert.Equal(("Caves", "3", 1, 2), (lobby.GetData("name"), lobby.GetData("level"), lobby.MemberCount, lobby.MaxMembers));
		Assert.True(NetworkManager.Singleton.IsListening);
	}

	[Fact]
	public void HostStartsOnPublicAndEasyAndTheSelectedOptionStays()
	{
		// Before any click, Public and Easy are the options drawn at 1.4 scale.
		Assert.Equal("public x1.4, easy x1.4", scene.Selected());
		scene.Click("public", "easy");
		Assert.Equal("public x1.4, easy x1.4", scene.Selected());
	}

	[Fact]
	public void ListedLobbiesBecomeCardsAndRefreshReplacesThem()
	{
		// Public is the starting option, so this lobby is listed without a click on Public.
		Host("legendary");
		Application.RunFrame();
		scene.Lobbies.Refresh();
		Assert.Equal(("Caves | Legendary | 1/2", 100f), (scene.Shown(scene.Cards), scene.Cards.sizeDelta.y));
	}

	[Fact]
	public void NoLobbyIsSaid()
	{
		// With no lobby, the query answers null, and the test expects that message as the only
		// console row.
		Application.RunFrame();
		Assert.Equal("No matching lobbies found.", scene.Shown(scene.Rows));
	}

	[Fact]
	public void ALevelThatIsNoDigitShowsNA()
	{
		// The level is changed after hosting but before the frame that builds the card, so the
		// card reads "x".
		Host()[0].SetData("level", "x");
		Application.RunFrame();
		Assert.Equal("Caves | N/A | 1/2", scene.Shown(scene.Cards));
	}

	[Fact]
	public void JoinHidesTheCardAndAddsAMember()
	{
		Lobby lobby = Host()[0];
		Assert.False(Join().activeSelf);
		// The stub's owner is this machine's user, so the message names them.
		Assert.Equal((2, $"Successfully entered {System.Environment.UserName}'s lobby"), (lobby.MemberCount, scene.LastLog));
	}

	[Fact]
	public async Task AFullLobbyIsRefusedAndKeepsTheCard()
	{
		// The test's own join fills the lobby to 2, so the card's join gets RoomEnter.Full and the
		// card stays shown.
		await Host()[0].Join();
		Assert.True(Join().activeSelf);
		Assert.Equal("Could not join lobby from button", scene.LastLog);
	}

	[Fact]
	public void APartyCardShowsTheNameAndReadiness()
	{
		// The copy is made under the active Root, so its behaviours wake at once.
		PartyDisplaySingle member = Object.Instantiate(scene.PartyCard, scene.Root.transform).GetComponent<PartyDisplaySingle>();
		member.SetCard("Ann", false);
		Assert.Equal(("Ann", Color.red), (scene.Shown(member), member.GetComponentInChildren<Image>().color));
		member.SetReady(true);
		Assert.Equal(Color.green, member.GetComponentInChildren<Image>().color);
	}

	[Fact]
	public void TheHostSpawnsNamedPlayersOwnedByTheirClients()
	{
		PlayerCameraManager player = Spawn<PlayerCameraManager>(3);
		scene.Spawner.SpawnPlayerWithTransformServerRpc(4, "Placed", new Vector3(1, 2, 3), new Quaternion(0, 1, 0, 0));
		// Index [1] is the second player created, the one placed by the transform overload.
		Transform placed = Object.FindObjectsOfType<PlayerCameraManager>()[1].transform;
		Assert.Equal(("Player 3", 3ul), (player.gameObject.name, player.OwnerClientId));
		Assert.Equal(("Placed", new Vector3(1, 2, 3), new Quaternion(0, 1, 0, 0)), (placed.gameObject.name, placed.position, placed.rotation));
	}

	[Fact]
	public void NothingSpawnsWhenTheNetworkIsNotListening()
	{
		scene.Spawner.SpawnPlayerServerRpc(0, "Player");
		Assert.Empty(Object.FindObjectsOfType<PlayerController>());
	}

	[Fact]
	public void OnlyTheOwnersCameraIsLive()
	{
		Spawn<PlayerCameraManager>(0, 1);
		// Client 0 is local in the stub, so its player gets priority 1 and a live listener, while
		// client 1's gets -1 and none.
		Assert.Equal(new[] { 1, -1 }, Object.FindObjectsOfType<Cinemachine.CinemachineVirtualCamera>().Select(camera => camera.Priority));
		Assert.Equal(new[] { true, false }, Object.FindObjectsOfType<AudioListener>().Select(listener => listener.enabled));
	}

	[Fact]
	public void ThePersistentPlayerIsNamedByTheLocalClient()
	{
		Application.RunFrame();
		// The ":0" comes from LocalClientId, which is fixed at 0 in the stub.
		Assert.Equal("SteamPlayer:0", Object.FindObjectsOfType<PersistentPlayerManager>()[0].gameObject.name);
	}

	[Fact]
	public void TheControllerJumpsAndSprintsOnTheGroundOnly()
	{
		PlayerController player = Spawn<PlayerController>(0);
		InputSystem.Press("<Keyboard>/space");
		InputSystem.Press("<Keyboard>/leftShift");
		Application.RunFrame();
		InputSystem.Release("<Keyboard>/space");
		InputSystem.Release("<Keyboard>/leftShift");
		Assert.Equal((true, "5.335"), (player.Grounded, scene.LastLog));
		// sqrt(1.2 × 2 × 15) = 6; one frame subtracts 15 × 0.02 = 0.3, giving 5.7.
		Assert.Equal(Mathf.Sqrt(1.2f * 2 * 15) - 15 * Time.deltaTime, typeof(PlayerController)
			.GetField("_verticalVelocity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player));
		// Lifted to y 1, the player is off the stub's ground plane. With the keys released, the
		// test expects the speed "2".
		player.transform.position = new Vector3(0, 1, 0);
		Application.RunFrame();
		Assert.Equal((false, "2"), (player.Grounded, scene.LastLog));
	}
}

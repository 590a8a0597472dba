/*
 * Keeps one instance alive across scenes; a later copy destroys its own GameObject. InitiateHost
 * starts the Netcode host, then creates a lobby of lobbySize members tagged with the name and
 * difficulty that SetLobbyPreferences stored. It sets the lobby public or private and makes it
 * joinable. If no preferences were set, the lobby gets no name, level 0 and private.
 */
namespace DungeonDelvers.BaseNetwork
{
using Steamworks;
using Steamworks.Data;
using Unity.Netcode;
using UnityEngine;

public class SteamNetworkManager : MonoBehaviour
{
	[SerializeField] private int lobbySize = 4;

	private string lobbyName;

	private int difficultyLevel;

	private bool isPublic;

	public static SteamNetworkManager Instance
	{
		get; private set;
	}

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}

		DontDestroyOnLoad(this.gameObject);
	}

	public void SetLobbyPreferences(string lobbyName, int difficultyLevel, bool isPublic)
	{
		this.lobbyName = lobbyName;
		this.difficultyLevel = difficultyLevel;
		this.isPublic = isPublic;
	}

	public async void InitiateHost()
	{
		NetworkManager.Singleton.StartHost();

		// A null result makes .Value throw here.
		Lobby lobby = (await SteamMatchmaking.CreateLobbyAsync(lobbySize)).Value;
		lobby.SetData("name", lobbyName);
		lobby.SetData("level", difficultyLevel.ToString());

		if (isPublic)
		{
			lobby.SetPublic();
		}
		else
		{
			lobby.SetPrivate();
		}

		lobby.SetJoinable(true);
	}
}
}

/*
 * Shows one lobby as a card and joins that lobby when clicked. SetCard stores the lobby and fills
 * the labels, and Start wires the button to an awaited join.
 */
namespace DungeonDelvers.BaseNetwork
{
using Steamworks;
using Steamworks.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LobbyDisplaySingleManager : MonoBehaviour
{

	[SerializeField] private Button JoinLobbyButton;

	[SerializeField] private TMP_Text LobbyName;

	[SerializeField] private TMP_Text Difficulty;

	[SerializeField] private TMP_Text PlayerCount;


	private ulong lobbyID;

	public int maxPlayers;

	public Lobby lobby;




	public void SetCard(string lobbyName, ulong lobbyId, int difficulty, int players, int maxPlayers, Lobby lobby)
	{
		this.lobby = lobby;
		this.lobbyID = lobbyId;

		LobbyName.text = lobbyName;
		Difficulty.text = AnalyzeDifficulty(difficulty);
		// For example, 3 players with a maximum of 4 shows "3/4".
		PlayerCount.text = players + "/" + maxPlayers;


	}

	/// <summary>
	/// Values 1 to 4 match the levels HostLobbyManager assigns; anything else, including -1, shows
	/// N/A.
	/// </summary>
	private string AnalyzeDifficulty(int number)
	{
		switch (number)
		{
			case 1:
				return "Easy";
			case 2:
				return "Medium";
			case 3:
				return "Hard";
			case 4:
				return "Legendary";
			default:
				return "N/A";
		}
	}

	public void Start()
	{
		JoinLobbyButton.onClick.AddListener(OnJoinLobbyClick);
	}
	private async void OnJoinLobbyClick()
	{
		RoomEnter result = await lobby.Join();
		if (result == RoomEnter.Success)
		{
			// After a successful join the card hides itself; a failed join only logs a message.
			this.gameObject.SetActive(false);
			Debug.Log("Successfully entered " + lobby.Owner.Name + "'s lobby");

		}
		else
		{
			Debug.Log("Could not join lobby from button");
		}
	}

}
}

/*
 * Lists joinable lobbies as cards in a scroll container. Start records the container size and
 * builds the first list. Refresh destroys the cards, restores that size and builds again. The
 * build awaits a query capped at ten results, fills one LobbyDisplaySingleManager card per lobby,
 * and adds each card's height to the container.
 */
namespace DungeonDelvers.BaseNetwork
{

using System.Collections.Generic;
using System.Linq;
using Steamworks.Data;
using TMPro;
using UnityEngine;





public class JoinLobbyManager : MonoBehaviour
{
	[SerializeField] private GameObject lobbyDisplaySingle;

	[SerializeField] private GameObject container;

	private LobbyQuery lobbyQuery;

	private LobbyDisplaySingleManager displayScript;

	private Vector2 originalSizeDelta;

	private GameObject newDisplaySingle;

	private Vector2 containerSizeDelta;

	private int difficulty;

	private List<GameObject> currentLobbyList = new List<GameObject>();



	private void Start()
	{

		containerSizeDelta = container.GetComponent<RectTransform>().sizeDelta;
		originalSizeDelta = containerSizeDelta;
		CreateCardsFromList();
	}

	public void Refresh()
	{
		containerSizeDelta = originalSizeDelta;


		foreach (GameObject display in currentLobbyList)
		{
			Destroy(display);
		}

		container.GetComponent<RectTransform>().sizeDelta = containerSizeDelta;

		currentLobbyList.Clear();
		CreateCardsFromList();
	}

	private async void CreateCardsFromList()
	{

		lobbyQuery.WithMaxResults(10);
		Lobby[] result = await lobbyQuery.RequestAsync();

		if (result != null)
		{

			foreach (Lobby lobby in result)
			{
				// The first value of the lobby's level data is read as a character code and turned
				// into a digit, which the card maps to a difficulty label.
				difficulty = ASCIIToInt(lobby.GetData("level").ToIntArray().FirstOrDefault());
				newDisplaySingle = Instantiate(lobbyDisplaySingle, container.transform);

				displayScript = newDisplaySingle.GetComponent<LobbyDisplaySingleManager>();

				displayScript.SetCard(lobby.GetData("name"), lobby.Id, difficulty, lobby.MemberCount, lobby.MaxMembers, lobby);
				containerSizeDelta.y += newDisplaySingle.GetComponent<RectTransform>().sizeDelta.y; //add the lobby display height
				currentLobbyList.Add(newDisplaySingle);
			}
		}
		else
		{
			Debug.Log("No matching lobbies found.");
		}
		container.GetComponent<RectTransform>().sizeDelta = containerSizeDelta;
	}

	private int ASCIIToInt(int asciiValue)
	{
		// Codes 48 to 57 map to 0 to 9, so 51 gives 3. Anything else gives -1, which the card
		// shows as N/A.
		if (asciiValue >= 48 && asciiValue <= 57)
		{
			return asciiValue - 48; // 48 corresponds to '0' in ASCII
		}
		else
		{
			// Handle invalid ASCII values outside the range 0-9
			return -1;
		}
	}
}
}

/*
 * Keeps one persistent instance through which any client can ask the server to create a player
 * object for a client id. Both RPCs act only while the NetworkManager is listening as server or
 * host. They instantiate the prefab, spawn it as that client's player object with destroyWithScene
 * set to true, and then rename it.
 */
namespace DungeonDelvers.BaseNetwork
{

using Unity.Netcode;
using UnityEngine;

public class PlayerSpawnManager : NetworkBehaviour
{

	[SerializeField] private GameObject playerPrefab;

	public static PlayerSpawnManager Instance
	{
		get; private set;
	}

	private void Awake()
	{
		if(Instance == null)
		{
			Instance= this;
		}
		else
		{
			Destroy(this.gameObject);
		}

		DontDestroyOnLoad(this.gameObject);
	}

	public override void OnNetworkSpawn()
	{
		base.OnNetworkSpawn();
	}

	[ServerRpc(RequireOwnership = false)]
	public void SpawnPlayerServerRpc(ulong clientId, string name)
	{


		if(NetworkManager != null && NetworkManager.IsListening)
		{

			if(IsServer || NetworkManager.IsHost)
			{
				Debug.Log("Spawning character with id: " + clientId);

				GameObject newPlayer = Instantiate(playerPrefab);
				newPlayer.GetComponent<NetworkObject>().SpawnAsPlayerObject(clientId, true);
				newPlayer.name = name;
			}

		}
	}

	[ServerRpc(RequireOwnership = false)]
	public void SpawnPlayerWithTransformServerRpc(ulong clientId, string name, Vector3 position, Quaternion rotation)
	{


		if(NetworkManager != null && NetworkManager.IsListening)
		{

			if(IsServer || NetworkManager.IsHost)
			{
				Debug.Log("Spawning character with id: " + clientId);

				Debug.Log(position + " : " + rotation);

				GameObject newPlayer = Instantiate(playerPrefab,position,rotation);
				Debug.Log("2");
				// GetComponentInChildren also checks the root object, so the NetworkObject can sit
				// on the prefab root or on a child.
				newPlayer.GetComponentInChildren<NetworkObject>().SpawnAsPlayerObject(clientId, true);
				Debug.Log("3");
				newPlayer.name = name;
			}

		}
	}

}
}

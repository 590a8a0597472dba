// Stand-in for Netcode for GameObjects, not the package: one process as the host; a server RPC is a direct call.
namespace Unity.Netcode
{
using System;
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
	public static NetworkManager Singleton { get; private set; }

	public bool IsListening { get; private set; }

	public bool IsServer => IsListening;

	public bool IsHost => IsListening;

	public ulong LocalClientId => 0;

	private void OnEnable() => Singleton = this;

	public bool StartHost() => IsListening = true;
}

public class NetworkBehaviour : MonoBehaviour
{
	public NetworkManager NetworkManager => NetworkManager.Singleton;

	public bool IsServer => NetworkManager.IsServer;

	public ulong OwnerClientId { get; internal set; }

	public bool IsOwner => OwnerClientId == NetworkManager.LocalClientId;

	public virtual void OnNetworkSpawn()
	{
	}
}

public class NetworkObject : MonoBehaviour
{
	/// <summary>
	/// Only sets each NetworkBehaviour's owner and calls OnNetworkSpawn; the package also registers
	/// the object and replicates it to clients.
	/// </summary>
	public void SpawnAsPlayerObject(ulong clientId, bool destroyWithScene = false)
	{
		foreach (NetworkBehaviour behaviour in gameObject.GetComponentsInChildren<NetworkBehaviour>())
		{
			behaviour.OwnerClientId = clientId;
			behaviour.OnNetworkSpawn();
		}
	}
}

public class ServerRpcAttribute : Attribute
{
	public bool RequireOwnership = true;
}
}

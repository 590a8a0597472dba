/*
 * Names its object after the local client id, for example "SteamPlayer:0", and keeps it across
 * scene loads.
 */
namespace DungeonDelvers.BaseNetwork
{
using Unity.Netcode;
using UnityEngine;

public class PersistentPlayerManager : MonoBehaviour
{

	private void Start()
	{
		this.gameObject.name = "SteamPlayer:" + NetworkManager.Singleton.LocalClientId.ToString();
		DontDestroyOnLoad(this.gameObject);
	}

}
}

/*
 * On network spawn, the owner enables its listener and gives its camera priority 1 against -1 for
 * other players, so the owner's camera takes precedence.
 */
namespace DungeonDelvers.BaseNetwork
{

using Cinemachine;
using Unity.Netcode;
using UnityEngine;

public class PlayerCameraManager : NetworkBehaviour
{
	[SerializeField] private CinemachineVirtualCamera _camera;
	[SerializeField] private AudioListener _audioListener;
	public override void OnNetworkSpawn()
	{
		if (IsOwner)
		{
			_audioListener.enabled = true;
			_camera.Priority = 1;
		}
		else
		{
			_camera.Priority = -1;
		}
	}
}
}

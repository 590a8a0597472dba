/*
 * Shows one party member's name and a ready marker, green when ready and red when not. SetCard
 * sets both, while SetReady updates only the marker.
 */
namespace DungeonDelvers.BaseNetwork
{
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PartyDisplaySingle : MonoBehaviour
{
	[SerializeField] private TMP_Text playerName;

	[SerializeField] private Image readyImage;



	public void SetCard(string playerName,bool readyStatus)
	{
		this.playerName.text = playerName;
		SetReady(readyStatus);
	}

	public void SetReady(bool readyStatus)
	{
		if (readyStatus)
		{
			Debug.Log("Setting party member ready");
			readyImage.color = Color.green;
		}
		else
		{
			Debug.Log("Setting party member not ready");
			readyImage.color = Color.red;
		}
	}

}
}

// Stand-in for Cinemachine, not the package: a virtual camera is its priority; nothing is rendered.
namespace Cinemachine
{
public class CinemachineVirtualCamera : UnityEngine.Behaviour
{
	public int Priority = 10;
}
}

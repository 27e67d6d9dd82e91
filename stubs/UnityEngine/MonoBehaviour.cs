// Stand-in for the Unity engine: the base of scripts; Awake, Start and Update are found by name.
namespace UnityEngine
{
	public class MonoBehaviour : Component
	{
	}
}

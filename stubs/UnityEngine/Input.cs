// Stand-in for the Unity engine: the mouse, as the host sets it.
namespace UnityEngine
{
	public static class Input
	{
		static bool[] s_buttons = new bool[3];

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button)
		{
			return s_buttons[button];
		}

		public static void SetMouseButton(int button, bool down)
		{
			s_buttons[button] = down;
		}
	}
}

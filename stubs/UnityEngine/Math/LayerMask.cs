// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask, with Unity's builtin layers and the game's user layers from 8 up.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"GUI", "3D GUI", "2D GUI", "3D GUI Object", "Road", "Ground", "Obstacle", "Player",
			"Enemy", "Building", "Input", "CameraBlocker", "Customization", "Track Joint", "", "",
			"", "", "", "", "", "", "", "" };

		int m_Mask;

		public int value { get { return m_Mask; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_Names[layer] : ""; }
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(s_Names, layerName);
		}
	}
}

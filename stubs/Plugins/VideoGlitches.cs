// Replaces the VideoGlitches camera effect VideoGlitchNoiseDigital: nothing is rendered here, so
// the stand-in is a plain component that can be switched on and off.
using UnityEngine;

namespace VideoGlitches
{
	/// <summary>
	/// Digital noise over the camera image while enabled.
	/// </summary>
	public class VideoGlitchNoiseDigital : MonoBehaviour
	{
	}
}

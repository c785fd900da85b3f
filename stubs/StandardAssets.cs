// Stand-in for Unity's Standard Assets image effects, which are not to be had here: the bloom
// effect is only switched on or off, nothing is rendered.
namespace UnityStandardAssets.ImageEffects {

	public class BloomAndFlares : UnityEngine.MonoBehaviour {}
}

// A plain stand-in for Unity's post-processing package: the one helper that MaterialFactory calls.
namespace UnityEngine.PostProcessing
{
	public static class GraphicsUtils
	{
		public static void Destroy(Object obj) => Object.Destroy(obj);
	}
}

/*
 * Hands the Unity bootstrapper a new DPAppController as its app controller.
 */
using Braravex.Engine;

namespace Braravex.DP
{
	public class DPBootstrapper : UnityBootstrapper
	{
		protected override AppController GetAppController()
		{
			return new DPAppController();
		}
	}
}

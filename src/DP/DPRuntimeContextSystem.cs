/*
 * Chooses the runtime context for the base RuntimeContextSystem: the flag given at construction
 * picks the production editor or deployed profile, otherwise DEV_EDITOR or DEV_DEPLOY_INTERNAL.
 */
using Braravex.Engine.RuntimeContext;
namespace Braravex.DP{
	
	public class DPRuntimeContextSystem : RuntimeContextSystem<DPRuntimeContext> {
		
		private bool isProduction;
		
		public DPRuntimeContextSystem(bool isProduction) {
			this.isProduction = isProduction;
		}
		
		override protected DPRuntimeContext EditorContext { get {
			return isProduction ? DPRuntimeContext.PROD_EDITOR : DPRuntimeContext.DEV_EDITOR;
		} }
		override protected DPRuntimeContext DeployedContext { get {
			return isProduction ? DPRuntimeContext.PROD_DEPLOY : DPRuntimeContext.DEV_DEPLOY_INTERNAL;
		} }
	}
}

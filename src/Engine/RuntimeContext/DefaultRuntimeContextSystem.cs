namespace Braravex.Engine.RuntimeContext
{
    /// <summary>
    /// A default RuntimeContext system that can handle the project with 2 possible setups: dev/prod.
    /// Also distinguishes between Editor and — lets say — real world app context by switching to the editer context
    /// automatically while in the Unity Editor.
    /// </summary>
    public class DefaultRuntimeContextSystem : RuntimeContextSystem<DefaultRuntimeContext>
    {
        /// <summary>
        /// Chooses between the prod and dev variants of each context; it is fixed for the lifetime
        /// of this system.
        /// </summary>
        private readonly bool isProduction;

        /// <summary>
        /// Initialize with a given production state.
        /// </summary>
        /// <param name="isProduction"></param>
        public DefaultRuntimeContextSystem(bool isProduction)
        {
            this.isProduction = isProduction;
        }

        protected override DefaultRuntimeContext EditorContext
        {
            get
            {
                // The editor variant is picked by the base class whenever Application.isEditor is
                // true.
                return isProduction ? DefaultRuntimeContext.PROD_EDITOR : DefaultRuntimeContext.DEV_EDITOR;
            }
        }

        protected override DefaultRuntimeContext DeployedContext
        {
            get
            {
                // The deployed variant is used in any player build, where Application.isEditor is
                // false.
                return isProduction ? DefaultRuntimeContext.PROD_DEPLOY : DefaultRuntimeContext.DEV_DEPLOY;
            }
        }
    }
}

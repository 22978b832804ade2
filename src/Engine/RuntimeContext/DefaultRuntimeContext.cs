/*
 * Four fixed presets, one for each pairing of prod or dev with editor or deployed; IsEditor
 * separates editor from deployed, and prod and dev differ here only by Name.
 */
namespace Braravex.Engine.RuntimeContext
{
    /// <summary>
    /// The presets of DefaultRuntimeContextSystem: prod or dev, in the editor or deployed.
    /// </summary>
    public class DefaultRuntimeContext : RuntimeContextBase
    {
        /// <summary>
        /// Static readonly instances, so each preset is a single shared object.
        /// </summary>
        public static readonly DefaultRuntimeContext PROD_EDITOR = new DefaultRuntimeContext { Name = "PROD_EDITOR", IsEditor = true };
        public static readonly DefaultRuntimeContext DEV_EDITOR = new DefaultRuntimeContext { Name = "DEV_EDITOR", IsEditor = true };
        public static readonly DefaultRuntimeContext PROD_DEPLOY = new DefaultRuntimeContext { Name = "PROD_DEPLOY", IsEditor = false };
        public static readonly DefaultRuntimeContext DEV_DEPLOY = new DefaultRuntimeContext { Name = "DEV_DEPLOY", IsEditor = false };
    }
}

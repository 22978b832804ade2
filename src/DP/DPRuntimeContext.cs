/*
 * Defines five fixed runtime profiles, each a DPRuntimeContext whose flags decide four things:
 * whether the runtime context and the compass debug values or map are shown, whether a mock target
 * location is used, and whether the UI starts at a special entry point. The setters are protected,
 * so outside code can only pick one of the static instances, not change it. All five share the
 * main.json address and differ only in name, IsEditor and these flags.
 */
using Braravex;
using Braravex.Engine.RuntimeContext;
namespace Braravex.DP{
    
    public class DPRuntimeContext : RuntimeContextBase
    {
		public DPRuntimeContext(){
		}
		
		public static readonly DPRuntimeContext DEV_EDITOR = new DPRuntimeContext
		{
			Name = "DEV_EDITOR",
			IsEditor = true,
			DoShowRuntimeContext = true,
			DoShowCompassDebugValues = true,
			DoShowCompassDebugMap = true,
			DoUseMockTargetLocation = true,
            DoStartAtSpecialEntryPoint = true,
            MainJsonAddress = "main.json"
		};
		public static readonly DPRuntimeContext DEV_DEPLOY_INTERNAL = new DPRuntimeContext
		{
			Name = "DEV_DEPLOY_INTERNAL",
			IsEditor = false,
			DoShowRuntimeContext = true,
			DoShowCompassDebugValues = true,
			DoShowCompassDebugMap = true,
			DoUseMockTargetLocation = true,
            DoStartAtSpecialEntryPoint = true,
            MainJsonAddress = "main.json"
		};
		/// <summary>
		/// Unlike the other dev profiles, this one keeps the debug values but turns off the debug
		/// map, the mock location and the special entry point.
		/// </summary>
		public static readonly DPRuntimeContext DEV_DEPLOY_CLIENT = new DPRuntimeContext
		{
			Name = "DEV_DEPLOY_CLIENT",
			IsEditor = false,
			DoShowRuntimeContext = true,
			DoShowCompassDebugValues = true,
			DoShowCompassDebugMap = false,
			DoUseMockTargetLocation = false,
            DoStartAtSpecialEntryPoint = false,
            MainJsonAddress = "main.json"
		};
		public static readonly DPRuntimeContext PROD_EDITOR = new DPRuntimeContext
		{
			Name = "PROD_EDITOR",
			IsEditor = true,
			DoShowRuntimeContext = true,
			DoShowCompassDebugValues = false,
			DoShowCompassDebugMap = false,
			DoUseMockTargetLocation = false,
            DoStartAtSpecialEntryPoint = false,
            MainJsonAddress = "main.json"
		};
		public static readonly DPRuntimeContext PROD_DEPLOY = new DPRuntimeContext
		{
			Name = "PROD_DEPLOY",
			IsEditor = false,
			DoShowRuntimeContext = false,
			DoShowCompassDebugValues = false,
			DoShowCompassDebugMap = false,
			DoUseMockTargetLocation = false,
            DoStartAtSpecialEntryPoint = false,
            MainJsonAddress = "main.json"
		};
		
		public bool DoShowRuntimeContext{ get; protected set; }
		public bool DoShowCompassDebugValues{ get; protected set;}
		public bool DoShowCompassDebugMap{ get; protected set;}
		public bool DoUseMockTargetLocation{ get; protected set;}
        /// <summary>
        /// DPUIController reads this when wiring the state machine, sending onGameLaunched to the
        /// special entry point instead of the entry animation.
        /// </summary>
        public bool DoStartAtSpecialEntryPoint { get; protected set; }
        public string MainJsonAddress { get; protected set; }
    }
}

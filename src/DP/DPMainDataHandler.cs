/*
 * Loads the main data once at startup and hands it to the other systems. SetSystemDependencies
 * must run before Initialize, because Initialize sends its request through the DataProvider looked
 * up there. The reply arrives in HandleOnMainDataReceived, which caches it and raises
 * OnMainDataReceived.
 */
using Braravex.DP.Networking;
using Braravex.Engine;
using Braravex.Engine.Networking;
using UnityEngine;

namespace Braravex.DP
{
    public class DPMainDataHandler : IDependencySystem
    {
        public event System.Action<MainData> OnMainDataReceived;
        private DataProvider dataProvider;

        /// <summary>
        /// Holds the field's default value until the reply arrives, so code that may run earlier
        /// should subscribe to OnMainDataReceived instead of reading this.
        /// </summary>
        public MainData MainData
        {
            get
            {
                return mainData;
            }
        }
        private MainData mainData;

        public void SetSystemDependencies()
        {
            dataProvider = Main.GetSystem<DataProvider>();
        }

        public void Initialize()
        {
            var jsonAddress = Main.GetSystem<DPRuntimeContextSystem>().Context.MainJsonAddress;
            dataProvider.Request<MainData>(new GetMain(jsonAddress), HandleOnMainDataReceived);
        }

        public void Reset()
        {
        }

        private void HandleOnMainDataReceived(MainData mainData)
        {
            Debug.Log("HandleOnMainDataReceived@AudioQuestControlSystem: mainData=" + mainData.ToString());

            // The data is cached before the event is raised, so handlers can also read MainData.
            this.mainData = mainData;

            if (OnMainDataReceived != null)
            {
                OnMainDataReceived(mainData);
            }
        }
    }
}

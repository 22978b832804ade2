/*
 * Manual check of the IO layer, run from Start. It loads JSON straight from Resources, runs a
 * round trip in which a persistent file replaces the Resources fallback, and confirms that a
 * DiscardSaveHandler leaves the stored file unchanged. Results are only logged. Each test needs a
 * TestData_1.0.0 TextAsset under Resources/Data; without it the loaded data is null and the
 * ToString calls throw.
 */
using UnityEngine;

namespace Braravex.IO.Testing
{
    public class BraravexIOTestMB : MonoBehaviour
    {
        private IOSystem ioSystem;

        public BraravexIOTestMB ()
        {
        }

        private void Start ()
        {
            ioSystem = new IOSystem();

            TestLoadJSONFromResources();
            TestLoadJSONFromPersistentOrResources();
            TestDiscardSaver();
        }

        private void TestLoadJSONFromResources ()
        {
            Debug.Log("TestLoadJSONFromResources");

            // The default version and no index make this TestData_1.0.0.json in persistent data
            // and Data/TestData_1.0.0 in Resources.
            var fileInfo = new SaveFileInfo("TestData", ".json", initializeFromResources: false);

            LoadHandler loadHandler = new ResourcesLoadHandler();

            var data = ioSystem.LoadJSON<IOTestData>(fileInfo, loadHandler);
            Debug.Log(data.ToString());
        }

        private void TestLoadJSONFromPersistentOrResources()
        {
            Debug.Log("TestLoadJSONFromPersistentOrResources");

            var fileInfo = new SaveFileInfo("TestData", ".json", initializeFromResources: false);

            LoadHandler loadHandler = new PersistentFallbackLoadHandler();
            SaveHandler saveHandler = new PersistentSaveHandler();

            // Clearing any earlier file makes the next load fall back to Resources.
            ioSystem.TryDelete(fileInfo, saveHandler);

            var data = ioSystem.LoadJSON<IOTestData>(fileInfo, loadHandler);
            Debug.Log("Fallback: " + data.ToString());

            data.Value = 50;
            ioSystem.SaveJSON<IOTestData>(fileInfo, data, saveHandler);

            // The saved file now exists, so this load reads it and should show Value 50.
            var persistentData = ioSystem.LoadJSON<IOTestData>(fileInfo, loadHandler);
            Debug.Log("From File: " + persistentData.ToString());

            ioSystem.Delete(fileInfo, saveHandler);
        }

        private void TestDiscardSaver()
        {
            Debug.Log("TestDiscardSaver");

            var fileInfo = new SaveFileInfo("TestData", ".json", initializeFromResources: false);

            LoadHandler loadHandler = new PersistentFallbackLoadHandler();
            SaveHandler saveHandler = new PersistentSaveHandler();
            SaveHandler discardHandler = new DiscardSaveHandler();

            ioSystem.TryDelete(fileInfo, saveHandler);

            var data = ioSystem.LoadJSON<IOTestData>(fileInfo, loadHandler);

            data.Value = 100;
            ioSystem.SaveJSON<IOTestData>(fileInfo, data, saveHandler);
            
            data = ioSystem.LoadJSON<IOTestData>(fileInfo, loadHandler);
            Debug.Log("Source: " + data);

            data.Value = 200;
            // The discarded write leaves the file at Value 100, which the next load should show.
            ioSystem.SaveJSON<IOTestData>(fileInfo, data, discardHandler);
            
            data = ioSystem.LoadJSON<IOTestData>(fileInfo, loadHandler);
            Debug.Log("Result: " + data.ToString());

            // Delete throws if the file is gone; here the earlier save created it.
            ioSystem.Delete(fileInfo, saveHandler);
        }
    }
}

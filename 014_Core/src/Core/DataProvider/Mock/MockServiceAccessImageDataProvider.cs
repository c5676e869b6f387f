/*
 * Supplies a fixed image as mock service access data. GetData reads the demo PNG from the static
 * values folder under the plugin's mock data path and returns its bytes. If reading fails it logs
 * a warning and returns an empty array, so callers get no exception for a missing file.
 */
using System;
using System.IO.IsolatedStorage;
using System.IO;
using Common.Util;
using VELSANIA.Core.DataProvider.Mock;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    /// <summary>
    /// Service Access Image mock data provider.
    /// </summary>
    public class MockServiceAccessImageDataProvider : BaseMockDataProvider
    {
        public MockServiceAccessImageDataProvider()
        {
        }

        public byte[] GetData()
        {
            String devPath = Path.Combine(MockDataManager.GetMockDataPath(), "Plugins/ServiceAccess");
            String devFolder = Path.Combine(devPath, MockDataJson.MOCK_STATIC_VALUES_PATH);
            String devFile = Path.Combine(devFolder, "DemoServiceAccess.png");
            
            try
            {
                return File.ReadAllBytes(devFile);
            }
            catch (Exception ex)
            {
                D.LogW("Unable to load image file: " + ex);
            }

            return new byte[0];
        }

        /// <summary>
        /// Reads a whole file from the application's isolated storage, sizing the read by the
        /// stream length. The using blocks release the reader, the stream and the store in turn.
        /// </summary>
        private byte[] ReadFileToBytes(string fileName)
        {
            byte[] data;

            using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream fileStream = isoStore.OpenFile(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader binaryReader = new BinaryReader(fileStream))
                    {
                        data = binaryReader.ReadBytes((int)fileStream.Length);
                    }
                }
            }

            return data;
        }
    }
}

/*
 * Answers batch requests from canned data instead of the server. A mock provider built from the
 * requested locations supplies the payload, result state and status code, and these go to
 * RequestMock along with userState and completedHandler.
 */
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity {

    public class MockBatchesEntity : BatchesEntity {

        public override object Batches(string[] locations, object userState, OnRequestCompleted completedHandler) {
            MockCommonBatchesDataProvider dataProvider = new MockCommonBatchesDataProvider(locations);

            return RequestMock(
                dataProvider.GetData(),
                dataProvider.ResultState,
                dataProvider.StatusCode,
                userState,
                completedHandler);
        }
    }
}

/*
 * Serves enumeration requests from mock data. GetAll returns every Core enumeration. GetSingle
 * parses the type descriptor to choose between a Core enum and a plugin's custom enum. Both
 * methods pass the provider's JSON, result state and status code to RequestMock, along with the
 * caller's state and completion handler.
 */
using VELSANIA.Core.Main;

namespace VELSANIA.Core.DataProvider.Entity
{
    public class MockEnumsEntity : EnumsEntity
    {
        #region Attributes
        #endregion

        #region Properties
        #endregion

        #region Constructors

        public MockEnumsEntity() : base()
        {
        }
        
        #endregion

        #region Methods
        
        public override object GetAll(string culture, object userState, OnRequestCompleted completedHandler)
        {
            var provider = new MockCoreEnumsDataProvider();
            // GetData is the leftmost argument, so it runs first, and the ResultState and
            // StatusCode read after it reflect that call.
            return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
        }

        public override object GetSingle(string culture, string typedescriptor, bool isCustomEnum, object userState, OnRequestCompleted completedHandler)
        {
            if (!isCustomEnum)
            {
                // Everything up to and including /wa/2/ is dropped if present, and the rest is
                // split on /. The third segment with its dots removed is the enum id, so
                // x/wa/2/a/b/c.d gives cd. Fewer than three segments make the index throw.
                var pluginLocation = "/wa/2/";
                var location = typedescriptor.IndexOf(pluginLocation);
                var parsedString = location < 0 ? typedescriptor : typedescriptor.Substring(location + pluginLocation.Length);
                var parsedArray = parsedString.Split('/', System.StringSplitOptions.None);
                var enumId = parsedArray[2].Replace(".", string.Empty);
                var provider = new MockCoreEnumsDataProvider(enumId);

                return base.RequestMock(provider.GetData(), provider.ResultState, provider.StatusCode, userState, completedHandler);
            }

            // The part before the first # names the plugin, and the part after the last # is the
            // enum id. Without any #, both are the whole descriptor.
            var split = typedescriptor.Split('#', System.StringSplitOptions.None);
            var enumDescriptor = split[split.Length - 1];
            var pluginName = split[0];

            var customEnumsProvider = new MockCoreCustomEnumsDataProvider(pluginName, enumDescriptor);

            return base.RequestMock(customEnumsProvider.GetData(), customEnumsProvider.ResultState, customEnumsProvider.StatusCode, userState, completedHandler);
        }
        
        #endregion
    }
}

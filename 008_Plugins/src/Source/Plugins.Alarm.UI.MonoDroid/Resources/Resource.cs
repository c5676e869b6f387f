namespace VELSANIA.Plugins.Alarm.UI
{
    // The Alarm UI's resources are the app's (VELSANIA.Resource); Resource.UpdateIdValues() fills the ids it declares.
    public partial class Resource : global::VELSANIA.Resource
    {
    }
}

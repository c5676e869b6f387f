namespace VELSANIA.UI
{
    // The UI library's resources are the app's (VELSANIA.Resource); Resource.UpdateIdValues() fills what a library declares.
    public partial class Resource : global::VELSANIA.Resource
    {
    }
}

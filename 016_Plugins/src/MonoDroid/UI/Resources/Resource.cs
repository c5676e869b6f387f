namespace VELSANIA.Plugins.Survey.UI {
	// The Survey UI library's resources (Resource.Designer.cs) are the app's: what it does not declare comes
	// from VELSANIA.Resource, and Resource.UpdateIdValues() gives its Drawable fields the app's values.
	public partial class Resource : global::VELSANIA.Resource {
	}
}

/*
 * Holds one selectable policy language: its display title and the asset subfolder that holds its
 * documents.
 */
namespace VELSANIA.UI.Main.Policy
{
	public class PolicyLanguage
	{
		public string Title { get; set; }
		public string Folder { get; set; }
	}
}

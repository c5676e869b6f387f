namespace VELSANIA.Core.Helpers
{
    /// <summary>
    /// Marks a class that runs its work on the shared request thread and its results on the respond thread
    /// (see <see cref="RequestExtension"/> and <see cref="RespondExtension"/>).
    /// </summary>
    public interface IRequestRespond
    {
    }
}

namespace VELSANIA.Core.Main.Language
{
    /// <summary>
    /// Provides data for the locale event.
    /// </summary>
    public class SetLocaleEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Set after construction; the constructor only passes userState to the base.
        /// </summary>
        public string Locale {get;set;}

        public SetLocaleEventArgs(object userState) : base(userState) {}
    }
}

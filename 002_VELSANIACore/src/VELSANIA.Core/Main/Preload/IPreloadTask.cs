namespace VELSANIA.Core.Main.Preload
{
    public interface IPreloadTask
    {
        #region Properties

        bool IsExecuting { get; set; }

        string Name { get; }

        #endregion Properties

        /// <summary>
        ///  true = Execute /false = cancel and stop next in the list
        /// </summary>
        /// <returns></returns>
        bool Execute();

        void Cancel();

        bool NeedExecute();

        /// <summary>
        /// result defaults to true, so a call with no argument marks the task as succeeded.
        /// </summary>
        void MarkComplete(bool result = true);
    }
}

namespace brareZa.ViewModels.Interfaces
{
    /// <summary>
    /// Object which can save its changes to something permanent
    /// </summary>
    public interface ISaveAble
    {
        /// <summary>
        /// Save all changes
        /// </summary>
        void SaveChanges();
    }
}

namespace brareZa.ViewModels.Interfaces
{
    /// <summary>
    /// describes an object which provides undoing of changes
    /// </summary>
    public interface IUndoAble
    {
        /// <summary>
        /// undos the changes
        /// </summary>
        void UndoChanges();
    }
}

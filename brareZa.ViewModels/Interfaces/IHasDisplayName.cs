namespace brareZa.ViewModels.Interfaces
{
    /// <summary>
    /// describes something with has a display name
    /// </summary>
    public interface IHasDisplayName
    {
        /// <summary>
        /// the displayname of this object
        /// </summary>
        string DisplayName { get; }
    }
}

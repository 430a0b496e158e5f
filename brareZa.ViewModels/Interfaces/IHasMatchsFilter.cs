/*
 * Declares one read-write boolean, MatchsFilter, for implementing objects to expose.
 */
namespace brareZa.ViewModels.Interfaces
{
    public interface IHasMatchsFilter
    {
        bool MatchsFilter { get; set; }
    }
}

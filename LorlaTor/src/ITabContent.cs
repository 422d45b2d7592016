/*
 * Lets tab content tell whether its tab may currently be closed.
 */
namespace LorlaTor
{
    public interface ITabContent
    {
        bool CanClose { get; }
    }
}

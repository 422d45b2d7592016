/*
 * Distinguishes three kinds of browser tab; Manual has underlying value 0.
 */
namespace LorlaTor
{
    public enum BrowserTabType
    {
        Manual,
        Automatic,
        Home
    }
}

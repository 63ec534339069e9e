/*
 * Four int-backed key states: KeyDown, KeyUp, KeyPressed, KeyRelease.
 */
namespace HVRCORE
{
    enum KeyStatus : int
    {
        KeyDown,
        KeyUp,
        KeyPressed,
        KeyRelease
    }
}

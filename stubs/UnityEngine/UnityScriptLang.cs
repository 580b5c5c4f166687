// A plain stand-in for the engine: the script-language namespace that three game files import; they use nothing from it.
namespace UnityScript.Lang
{
    internal static class Placeholder { }
}

// TutorialItem.cs only has "using XUtliPoolLib;". C# has no namespace without a type in it, so this
// small internal marker type is what declares the namespace.
namespace XUtliPoolLib
{
    internal static class XUtliPoolLibMarker
    {
    }
}

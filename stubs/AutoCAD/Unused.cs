// Stand-in for AutoCAD: namespaces that the plug-in imports but calls nothing from; the compiler
// only needs them to exist.
namespace Autodesk.AutoCAD.GraphicsInterface
{
    internal static class NamespaceMarker { }
}

namespace Autodesk.AutoCAD.Executive
{
    internal static class NamespaceMarker { }
}

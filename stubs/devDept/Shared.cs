// Stand-in for Eyeshot: the entity types named across garlaFen; the viewer stand-in adds their bases and members.
namespace devDept.Eyeshot.Entities
{
    public partial class Workspace { }
    public partial class Mesh { }
}

namespace devDept.Graphics
{
    internal static class NamespacePlaceholder_Graphics { }
}

// Placeholder: the glue imports namespace garlaFen.SymerixBase and uses nothing of it.
namespace garlaFen.SymerixBase
{
    internal static class NamespacePlaceholder { }
}

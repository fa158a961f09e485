// Stand-in placeholder: the viewer code imports namespace DevExpress.XtraEditors and uses nothing of it.
namespace DevExpress.XtraEditors
{
    internal static class ViewerNamespacePlaceholder { }
}

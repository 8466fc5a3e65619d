// Stand-in for the DevExpress editors' mask kinds that the installer UI uses.
namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        RegEx
    }
}

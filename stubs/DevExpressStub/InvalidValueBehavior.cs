// Stand-in for the DevExpress editors' choice of what an invalid value does to the focus.
namespace DevExpress.Xpf.Editors.Validation
{
    public enum InvalidValueBehavior
    {
        AllowLeaveEditor,
        WaitForValidValue
    }
}

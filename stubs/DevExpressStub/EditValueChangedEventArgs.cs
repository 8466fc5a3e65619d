// Stand-in for the DevExpress editors' EditValueChanged event arguments.
using System;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : EventArgs
    {
    }
}

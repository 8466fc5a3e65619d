using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Ralnelix.Rc2dSuite.Installer.UI.Mvvm
{
    /// <summary>
    /// Base for view models: raises PropertyChanged for the property that a lambda names, as in
    /// OnPropertyChanged(() => CompanyName).
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression) property.Body).Member.Name));
        }
    }
}

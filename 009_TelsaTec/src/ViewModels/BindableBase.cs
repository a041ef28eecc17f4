using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace TelsaTec.ViewModels
{
    /// <summary>
    /// BindableBase class.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Implementation of <see cref="INotifyPropertyChanged" /> to simplify models.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 変更通知プロパティ
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // object.Equals treats two nulls as equal and uses the value's own Equals, so
            // assigning an equal value raises no notification and returns false.
            if (object.Equals(storage, value)) return false;

            storage = value;
            // A null name happens only if a caller passes null explicitly; the store still happens
            // but no PropertyChanged is raised.
            if (propertyName != null) OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// <see cref="PropertyChanged" /> event to simplify models.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raised on the calling thread; WPF bindings marshal scalar property changes, but
            // listeners on other threads must not assume the UI thread.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

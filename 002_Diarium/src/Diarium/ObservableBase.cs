using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Diarium
{
    /// <summary>
    /// Change notification for the models shown in lists (tags, media, entries). Carries no
    /// public settable property, so sqlite-net maps nothing of it.
    /// </summary>
    public abstract class ObservableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No name (or an empty one) tells the listeners that every property may have changed, which
        /// is how the tag dialogs refresh a row after flipping Selected.
        /// </summary>
        public void RaisePropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and notifies when it differs; true when it changed.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}

/*
 * Gives view models a PropertyChanged event and one method that raises it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace 语音合成助手.Common
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called without an argument, propName becomes the calling member's name.
        /// </summary>
        public void onPropertyChanged([CallerMemberName] string propName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }

}

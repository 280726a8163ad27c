using Sharp.Infra.Common;
using System.Windows;

namespace Sharp.Infra.ViewModelHelpers
{
    /// <summary>
    /// A dialog for whoever shows it: its text, content and buttons, the answer in Result and,
    /// when MaxProgress is set, the progress of a running job.
    /// </summary>
    public class DialogViewModel : BindableBase
    {
        private MessageBoxResult _result;
        private int _maxProgress;
        private int _currentProgress;

        public DialogViewModel(string title, string message, MessageBoxImage image, object content, MessageBoxButton buttons = MessageBoxButton.OK)
        {
            Title = title;
            Message = message;
            Image = image;
            Content = content;
            Buttons = buttons;
        }

        public string Title { get; }
        public string Message { get; }
        public MessageBoxImage Image { get; }
        public object Content { get; }
        public MessageBoxButton Buttons { get; }

        public MessageBoxResult Result { get => _result; set => SetProperty(ref _result, value); }
        public int MaxProgress { get => _maxProgress; set => SetProperty(ref _maxProgress, value); }
        public int CurrentProgress { get => _currentProgress; set => SetProperty(ref _currentProgress, value); }
    }
}

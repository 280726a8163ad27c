// Stand-in for WPF's message box enums (PresentationFramework): WPF does not run here and Mono
// has no PresentationFramework, so the dialogs' buttons, images and answers are declared here.
namespace System.Windows
{
    public enum MessageBoxButton { OK, OKCancel, YesNo }

    public enum MessageBoxImage { Error, Warning, Question, Exclamation }

    /// <summary>
    /// None first: an unanswered dialog is no Yes.
    /// </summary>
    public enum MessageBoxResult { None, OK, Cancel, Yes, No }
}

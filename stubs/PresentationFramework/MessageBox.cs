// Stand-in for WPF's System.Windows.MessageBox (assembly PresentationFramework), which Mono does not have: without
// it Mono cannot compile any add-in method that calls it, whether or not the call is reached. Only the member the
// add-in calls: Show(text), a modal box with an OK button, shown here through Windows Forms.
namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            System.Windows.Forms.MessageBox.Show(messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

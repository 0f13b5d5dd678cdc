// Stand-in for System.Windows.Forms.PrintDialog (Windows Forms): no dialog is shown; it is taken as
// accepted with the settings it was given (the default printer unless set).
using System.Drawing.Printing;

namespace System.Windows.Forms;

public class PrintDialog : IDisposable
{
    public PrinterSettings PrinterSettings { get; set; } = new();

    public DialogResult ShowDialog() => DialogResult.OK;

    public void Dispose()
    {
    }
}

public enum DialogResult
{
    None = 0,
    OK = 1,
    Cancel = 2,
    Yes = 6,
    No = 7,
    Continue = 11,
}

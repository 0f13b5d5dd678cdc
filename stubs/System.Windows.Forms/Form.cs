// Stand-in for System.Windows.Forms.Form (Windows Forms): a top-level form that is never put on
// screen; Show and Close only change its state.
namespace System.Windows.Forms;

public class Form : Control
{
    public bool TopLevel { get; set; } = true;

    public bool TopMost { get; set; }

    public bool ShowInTaskbar { get; set; } = true;

    public FormBorderStyle FormBorderStyle { get; set; } = FormBorderStyle.Sizable;

    public FormStartPosition StartPosition { get; set; } = FormStartPosition.WindowsDefaultLocation;

    public double Opacity { get; set; } = 1.0;

    public bool Visible { get; private set; }

    public void Show() => Visible = true;

    public void Close() => Visible = false;
}

public enum FormBorderStyle
{
    None = 0,
    Sizable = 4,
}

public enum FormStartPosition
{
    CenterScreen = 1,
    WindowsDefaultLocation = 2,
}

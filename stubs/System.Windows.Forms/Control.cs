// Stand-in for System.Windows.Forms.Control (Windows Forms): a control without a native window;
// it keeps its children and layout values and disposes its children with itself.
namespace System.Windows.Forms;

public class Control : IDisposable
{
    public Control()
    {
        Controls = new ControlCollection(this);
    }

    public ControlCollection Controls { get; }

    public DockStyle Dock { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public bool IsDisposed { get; private set; }

    /// <summary>The native window handle. No native window is made here, so it is zero.</summary>
    public IntPtr Handle => IntPtr.Zero;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (IsDisposed)
            return;
        IsDisposed = true;
        if (disposing)
        {
            foreach (var child in Controls.ToArray())
                child.Dispose();
            Controls.Clear();
        }
    }

    public class ControlCollection(Control owner) : List<Control>
    {
        public Control Owner { get; } = owner;
    }
}

public enum DockStyle
{
    None = 0,
    Fill = 5,
}

using ValleTra.Abstractions.Dialogs;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ZALBERIO.Abstractions.UI
{
    /// <summary>
    /// Class for wrapping the <see cref="IWaitDialog"/> interface inside a Dependency Injection container.
    /// Helps to distinguish between different Wait Dialogs.
    /// </summary>
    public class WaitDialogContainer : IDisposable
    {
        public IWaitDialog Dialog { get; set; } = default!;

        public void Dispose()
        {
            // Null-conditional because Dialog may never have been assigned.
            this.Dialog?.Dispose();
        }

        /// <summary>
        /// Wait dialog is a singleton service, it is closing itself automatically, so we need to reopen it if we need it (logic has some delay after its lifetime ends).
        /// </summary>
        public async Task ReopenIfClosedAsync()
        {
            // The property pattern is false for a null Dialog, so an unassigned container does
            // nothing; an open dialog is also left alone.
            if (this.Dialog is {IsOpened: false} _)
                await this.Dialog.TryReopenAsync();
        }
    }
}

using System.Diagnostics;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.Guard
{
    public static class DesignTimeEx
    {
        /// <summary>
        /// If the project shall support DesignTime mode, add to the root Constructor of ViewModel: <c>ThrowHelper.EnsureDesignTime();</c>
        /// This will enable DesignTime mode in this class.
        /// </summary>
        [Conditional("DEBUG")]
        public static void EnableDesignTime()
        {
            // Calls to this method are removed from non-DEBUG builds, so there the flag is never
            // set by it.
            ThrowHelper.IsDesignTime = true;
        }
    }
}

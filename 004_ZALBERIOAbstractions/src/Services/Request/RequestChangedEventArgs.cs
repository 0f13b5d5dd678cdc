/*
 * Event data holding the numeric id of a changed request and the kind of change, both fixed at
 * construction.
 */
using System;

namespace ZALBERIO.Abstractions.Services.Request
{
    public class RequestChangedEventArgs : EventArgs
    {
        public int RequestId { get; }
        public RequestChangedType ChangeType { get; }

        public RequestChangedEventArgs(int requestId, RequestChangedType changeType)
        {
            this.RequestId = requestId;
            this.ChangeType = changeType;
        }
    }
}

// Stand-in helper for the Xbox platform stubs: an IAsyncResult whose work is already done when it
// is made, so each Begin/End pair of the stubs completes like any other asynchronous call.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal sealed class CompletedAsyncResult : IAsyncResult
    {
        public CompletedAsyncResult(object value, AsyncCallback callback, object asyncState)
        {
            Value = value;
            AsyncState = asyncState;
            AsyncWaitHandle = new ManualResetEvent(true);
            if (callback != null)
                callback(this);
        }

        public object Value { get; private set; }
        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get; private set; }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }
}

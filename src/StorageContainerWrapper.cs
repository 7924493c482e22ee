/*
 * Gives one caller at a time the save container on a storage device picked through the platform's
 * selector. InitializeStorageContainerWrapper starts a thread that prompts early; each constructor
 * waits for the previous wrapper's Dispose, fetches the device if none is connected, and opens the
 * named container, which Dispose closes before letting the next caller in. Every exception is
 * swallowed, so Container is null when no device was obtained.
 */
namespace FractureHD
{
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Storage;
    using System;
    using System.Threading;

    public class StorageContainerWrapper : IDisposable
    {
        /// <summary>
        /// Set once the selector has been started; after that GetStorageDeviceSynchronously does
        /// nothing, even if the device disconnects.
        /// </summary>
        private static bool _hasAttemptedToGetStorageDevice = false;
        /// <summary>
        /// Starts signaled so the first wrapper passes; each Dispose lets one waiting constructor
        /// through.
        /// </summary>
        private static readonly AutoResetEvent StorageContainerWrapperAutoResetEvent = new AutoResetEvent(true);
        private static readonly AutoResetEvent StorageContainerAutoResetEvent = new AutoResetEvent(true);
        private const string StorageContainerName = "FractureHD";
        private static StorageContainer StorageContainer;
        private static object stateObject = new object();
        private static IAsyncResult _result;
        private static readonly AutoResetEvent StorageDeviceAutoResetEvent = new AutoResetEvent(true);
        public static StorageDevice StorageDevice = null;
        private static readonly object LockObject = new object();

        public StorageContainer Container
        {
            get
            {
                return StorageContainer;
            }
        }

        public static void InitializeStorageContainerWrapper()
        {
            try
            {
                new Thread(GetStorageDeviceSynchronously).Start();
            }
            catch (Exception)
            {
            }
        }

        public StorageContainerWrapper()
        {
            // If a wrapper is not disposed, later constructors wait indefinitely.
            StorageContainerWrapperAutoResetEvent.WaitOne();
            try
            {
                if ((StorageDevice == null) || !StorageDevice.IsConnected)
                {
                    GetStorageDeviceSynchronously();
                }
                if (StorageDevice != null)
                {
                    IAsyncResult asyncResult = StorageDevice.BeginOpenContainer(StorageContainerName, null, null);
                    // Blocks until the open finishes, so it completes inside the constructor.
                    asyncResult.AsyncWaitHandle.WaitOne();
                    StorageContainer = StorageDevice.EndOpenContainer(asyncResult);
                    asyncResult.AsyncWaitHandle.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            if (StorageContainer != null)
            {
                StorageContainer.Dispose();
                // A later wrapper that cannot open the container must not hand out this one.
                StorageContainer = null;
            }
            StorageContainerWrapperAutoResetEvent.Set();
        }

        private static void GetStorageDeviceSynchronously()
        {
            // The lock keeps the startup thread and a constructor from both starting the selector.
            lock (LockObject)
            {
                if (!_hasAttemptedToGetStorageDevice && ((StorageDevice == null) || !StorageDevice.IsConnected))
                {
                    // Takes the event's initial signal; the second WaitOne then blocks until
                    // SetDevice signals, and the finally restores the signal for the next use.
                    StorageDeviceAutoResetEvent.WaitOne();
                    try
                    {
                        // Polls once a second until the Guide is closed before opening the
                        // selector.
                        while (Guide.IsVisible)
                        {
                            Thread.Sleep(1000);
                        }
                        StorageDevice.BeginShowSelector(new AsyncCallback(StorageContainerWrapper.SetDevice), stateObject);
                        _hasAttemptedToGetStorageDevice = true;
                        StorageDeviceAutoResetEvent.WaitOne();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        StorageDeviceAutoResetEvent.Set();
                    }
                }
            }
        }

        private static void SetDevice(IAsyncResult result)
        {
            try
            {
                StorageDevice = StorageDevice.EndShowSelector(result);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Signals in finally so the waiting thread wakes even if EndShowSelector throws.
                StorageDeviceAutoResetEvent.Set();
            }
        }
    }
}

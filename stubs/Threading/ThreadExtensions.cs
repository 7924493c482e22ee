// Stand-in for the Xbox 360 Thread.SetProcessorAffinity: here the system schedules every thread.
namespace System.Threading
{
    public static class ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, params int[] processors)
        {
        }
    }
}

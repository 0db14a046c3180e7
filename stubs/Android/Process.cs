// Stand-in for Android's Android.OS.Process (no Android runtime here): MyPid gives this
// process's id and KillProcess ends this process, as the app's logout expects on Android.
namespace Android.OS
{
    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;

        public static void KillProcess(int pid)
        {
            if (pid == MyPid()) System.Environment.Exit(0);
        }
    }
}

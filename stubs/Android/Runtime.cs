// Stand-in for Android.Runtime of the Android SDK's .NET bindings: no Android here.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Resource ids are written by hand here, so there is nothing to update.
        public static void UpdateIdValues()
        {
        }
    }
}

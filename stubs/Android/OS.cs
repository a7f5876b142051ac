// Stand-in for Android.OS of the Android SDK's .NET bindings: no Android here.
namespace Android.OS
{
    public class Bundle
    {
    }
}

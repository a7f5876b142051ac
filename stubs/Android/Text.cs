// Stand-in for Android.Text of the Android SDK's .NET bindings: no Android here.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        ClassDatetime = 4,
        DatetimeVariationDate = 16
    }

    public class TextChangedEventArgs : EventArgs
    {
    }
}

// Stand-in for Android.Content of the Android SDK's .NET bindings: activities run in-process on
// the stand-in device (Android.App.Device).
using System;
using System.Collections.Generic;
using Android.App;

namespace Android.Content
{
    /// <summary>
    /// The packageContext argument is ignored in this stub, whereas Android takes the package name
    /// from it to build the component.
    /// </summary>
    public class Context
    {
        public void StartActivity(Intent intent)
        {
            Device.Start(intent);
        }

        public void StartActivity(Type type)
        {
            Device.Start(new Intent(this, type));
        }
    }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        internal Type Component { get; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.TryGetValue(name, out string value) ? value : null;
        }
    }
}

// The launcher, the host's part: it starts MainActivity on the stand-in device the way
// `am start -n <app>/.MainActivity --es KEY VALUE` would, each `--es KEY VALUE` becoming a string
// extra of the activity's Intent, then hands standard input to the device's console screen.
using System;
using Android.App;
using Android.Content;
using CheckListBuilder;

Intent intent = new Intent(Device.Application, typeof(MainActivity));
for (int i = 0; i + 2 < args.Length; i++)
{
    if (args[i] == "--es")
    {
        intent.PutExtra(args[i + 1], args[i + 2]);
        i += 2;
    }
}
Device.Start(intent);
Device.Run(Console.In);

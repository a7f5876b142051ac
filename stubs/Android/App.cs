// Stand-in for Android.App of the Android SDK's .NET bindings, with the device itself: activities
// run in-process, the screen is the console, and the camera hands back the bytes of an image file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : Context
    {
    }

    public class Activity : Context
    {
        View contentView;

        public Intent Intent { get; internal set; }
        public Application Application => Device.Application;
        internal View ContentView => contentView;

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            Device.Finish(this);
        }

        public void SetContentView(View view)
        {
            contentView = view;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return contentView?.FindViewById<T>(id);
        }
    }

    /// <summary>
    /// The stand-in camera. A test hands it the image file of the next picture; at the console
    /// the path is read from the next input line. No path, or a missing file, is a cancelled shot.
    /// </summary>
    public static class Camera
    {
        public static string NextPicture;

        public static byte[] TakePicture()
        {
            string path = NextPicture ?? Device.Ask("Camera: path of the image file?");
            NextPicture = null;
            return string.IsNullOrEmpty(path) || !File.Exists(path) ? null : File.ReadAllBytes(path);
        }
    }

    /// <summary>
    /// The stand-in device: a stack of activities, the foreground one on top, and a console screen
    /// that after each input prints the foreground's visible views, every leaf numbered.
    /// </summary>
    public static class Device
    {
        static readonly List<Activity> activities = new List<Activity>();
        static readonly List<View> numbered = new List<View>();
        static TextReader input;

        public static readonly Application Application = new Application();

        public static Activity Foreground => activities.LastOrDefault();

        public static Activity Start(Intent intent)
        {
            // The app's files folder always exists on Android; MyDocuments stands for it here.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
            Activity activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activities.Add(activity);
            activity.OnCreate(null);
            if (Foreground == activity)
            {
                activity.OnResume();
            }
            return activity;
        }

        internal static void Finish(Activity activity)
        {
            bool wasForeground = Foreground == activity;
            activities.Remove(activity);
            if (wasForeground && Foreground != null)
            {
                Foreground.OnResume();
            }
        }

        public static void Tap(View view)
        {
            if (view.Enabled)
            {
                view.PerformClick();
            }
        }

        // The keyboard: a number field takes digits only, a date field digits, '-' and '/'.
        public static void Type(EditText field, string text)
        {
            if (!field.Enabled)
            {
                return;
            }
            string allowed = field.InputType == InputTypes.ClassNumber ? "0123456789" : field.InputType.HasFlag(InputTypes.ClassDatetime) ? "0123456789-/" : null;
            field.Text = allowed == null ? text : new string(text.Where(c => allowed.Contains(c)).ToArray());
        }

        // One touch stroke: down on the first point, moves, up on the last.
        public static void Draw(View view, params (float X, float Y)[] points)
        {
            if (!view.Enabled || points.Length == 0)
            {
                return;
            }
            for (int i = 0; i < points.Length; i++)
            {
                MotionEventActions action = i == 0 ? MotionEventActions.Down : MotionEventActions.Move;
                view.DispatchTouchEvent(new MotionEvent(action, points[i].X, points[i].Y));
            }
            view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, points[^1].X, points[^1].Y));
        }

        internal static string Ask(string prompt)
        {
            Console.WriteLine(prompt);
            return input?.ReadLine()?.Trim();
        }

        /// <summary>
        /// The console screen: prints the screen, reads one command a line, until `exit`, the end
        /// of the input, or no activity is left.
        /// </summary>
        public static void Run(TextReader reader)
        {
            input = reader;
            while (Foreground != null)
            {
                PrintScreen();
                string line = reader.ReadLine();
                if (line == null || line.Trim() == "exit")
                {
                    return;
                }
                Execute(line.Trim());
            }
        }

        static void Execute(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            View view = words.Length > 1 && int.TryParse(words[1], out int n) && n >= 1 && n <= numbered.Count ? numbered[n - 1] : null;
            string rest = words.Length > 2 ? words[2] : "";
            if (words.Length == 1 && words[0] == "back")
            {
                Foreground.OnBackPressed();
            }
            else if (view != null && words[0] == "tap")
            {
                Tap(view);
            }
            else if (view is EditText field && words[0] == "type")
            {
                Type(field, rest);
            }
            else if (view != null && words[0] == "draw")
            {
                Draw(view, rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Point).ToArray());
            }
            else
            {
                Console.WriteLine("Commands: tap N | type N TEXT | draw N x,y x,y ... | back | exit (N: a view's number)");
            }
        }

        static (float X, float Y) Point(string text)
        {
            string[] xy = text.Split(',');
            return (float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }

        static void PrintScreen()
        {
            numbered.Clear();
            Console.WriteLine();
            Console.WriteLine("=== " + Foreground.GetType().Name + " ===");
            Print(Foreground.ContentView, 0);
        }

        static void Print(View view, int depth)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            string indent = new string(' ', depth * 2);
            if (view is ViewGroup group)
            {
                Console.WriteLine(indent + group.GetType().Name);
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Print(group.GetChildAt(i), depth + 1);
                }
                return;
            }
            numbered.Add(view);
            string text = view switch
            {
                EditText field => "\"" + field.Text + "\"" + (field.Hint.Length > 0 ? " hint: " + field.Hint : ""),
                CompoundButton button => (button.Checked ? "[x] " : "[ ] ") + button.Text,
                TextView label => label.Text,
                ImageView image => image.Image == null ? "(no image)" : "(image, " + image.Image.Bytes.Length + " bytes)",
                _ => ""
            };
            Console.WriteLine(indent + numbered.Count + ". " + view.GetType().Name + ": " + text + (view.Enabled ? "" : " (disabled)"));
        }
    }
}

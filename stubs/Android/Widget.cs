// Stand-in for Android.Widget of the Android SDK's .NET bindings: the widgets keep their state in
// memory, the stand-in device (Android.App.Device) shows them on the console, and a toast is
// printed on standard output.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
        }

        // As on Android, setting the text raises TextChanged, whoever sets it.
        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public string Hint { get; set; } = "";
        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
        }

        // Checking a radio button unchecks the others of its RadioGroup.
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                if (value && this is RadioButton && Parent is RadioGroup group)
                {
                    for (int i = 0; i < group.ChildCount; i++)
                    {
                        if (group.GetChildAt(i) is RadioButton other && other != this)
                        {
                            other.isChecked = false;
                        }
                    }
                }
            }
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        // A click toggles the button before its Click handlers run.
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        // A radio button is only checked by a click, never unchecked.
        public override void Toggle()
        {
            Checked = true;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        internal Bitmap Image { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            Image = bm;
        }
    }

    public class Toast
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Console.WriteLine("Toast: " + text);
        }
    }
}

// Stand-in for Android.Views of the Android SDK's .NET bindings: views are an in-memory tree and
// nothing is drawn. Look-ups search the tree depth first, the view itself first.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible,
        Invisible,
        Gone
    }

    public enum MotionEventActions
    {
        Down,
        Up,
        Move
    }

    public class MotionEvent
    {
        readonly float x, y;

        /// <summary>
        /// This constructor is public in this stub, whereas Android builds a MotionEvent with
        /// MotionEvent.Obtain.
        /// </summary>
        public MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions Action { get; }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }
    }

    public class View
    {
        public const int NoId = -1;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public virtual bool Enabled { get; set; } = true;
        public ViewGroup Parent { get; internal set; }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        internal void DispatchTouchEvent(MotionEvent e)
        {
            // Only this view's own Touch event is raised, even for a ViewGroup, whereas Android's
            // ViewGroup routes the touch to the child under the point.
            Touch?.Invoke(this, new TouchEventArgs(true, e));
        }

        public View FindViewWithTag(object tag)
        {
            return Find(v => tag != null && tag.Equals(v.Tag));
        }

        public View FindViewById(int id)
        {
            // Views start with Id NoId, so asking for NoId here returns the first such view, often
            // the root; Android returns null for NoId instead.
            return Find(v => v.Id == id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewById(id) as T;
        }

        internal virtual View Find(Predicate<View> match)
        {
            return match(this) ? this : null;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return children.IndexOf(child);
        }

        public void AddView(View child)
        {
            AddView(child, children.Count);
        }

        public void AddView(View child, int index)
        {
            // The child is not checked for an existing parent, whereas Android throws when a view
            // that already has a parent is added.
            children.Insert(index, child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        internal override View Find(Predicate<View> match)
        {
            View found = base.Find(match);
            for (int i = 0; found == null && i < children.Count; i++)
            {
                found = children[i].Find(match);
            }
            return found;
        }
    }
}

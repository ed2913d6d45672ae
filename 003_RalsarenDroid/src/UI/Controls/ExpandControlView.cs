/*
 * Builds a collapsible section: a bold title, an arrow image and a button inflated from a layout,
 * plus a content container that each button click shows or hides while swapping the arrow icon.
 * Text sets the title and SetContent supplies the body.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Ralsaren.Droid.UI.Controls
{
    [global::Android.Runtime.Register("views.ExpandControlView")]
    public class ExpandControlView : LinearLayout
    {
        TextView textView;
        ImageView arrowImage;
        View expandButton;
        LinearLayout contentLayout;
        bool expanded;

        public string Text
        {
            get
            {
                return textView.Text;
            }
            set
            {
                textView.Text = value;
            }
        }

        public ExpandControlView(Context context) : base(context)
        {
            Initialize();
        }

        public ExpandControlView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ExpandControlView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Inflating with this as root attaches the layout's views to this control, so the
            // lookups below find them; each constructor runs this before Text or SetContent can be
            // used.
            Inflate(Context, Resource.Layout.expandcontrol_layout, this);

            textView = FindViewById<TextView>(Resource.Id.expandControlText);
            textView.SetTypeface(textView.Typeface, Android.Graphics.TypefaceStyle.Bold);
            arrowImage = FindViewById<ImageView>(Resource.Id.expandControlArrow);
            expandButton = FindViewById(Resource.Id.expandControlButton);
            contentLayout = FindViewById<LinearLayout>(Resource.Id.expandControlContent);

            expandButton.Click += ExpandButton_Click;
        }

        private void ExpandButton_Click(object sender, EventArgs e)
        {
            // Any state other than Visible, including Invisible, counts as collapsed, so the click
            // expands.
            if (contentLayout.Visibility == ViewStates.Visible)
            {
                // Gone also frees the space the content occupied.
                contentLayout.Visibility = ViewStates.Gone;
                arrowImage.SetImageResource(Resource.Drawable.ic_expand);
            }
            else
            {
                contentLayout.Visibility = ViewStates.Visible;
                arrowImage.SetImageResource(Resource.Drawable.ic_collapse);
            }
        }

        public void SetContent(View v)
        {
            // Clearing first keeps one content view; a later call replaces it.
            contentLayout.RemoveAllViews();
            contentLayout.AddView(v);
        }
    }
}

/*
 * Shows a chosen ListableObject in a non-typable text field and lets the user replace it from a
 * filterable dialog list. The full list lives in items, while the dialog's adapter keeps its own
 * filtered Shown list. A pick maps back into items by IndexOf. The selection is an index into
 * items, and each change of it rewrites the text from GetSelection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Droid.UI.Controls
{
    /// <summary>
    /// A field that is picked from a list rather than typed. A tap opens the list (with a search
    /// box) and a pick shows the item's list text and raises ItemChanged. A new list selects its
    /// first item; selecting in code raises nothing.
    /// </summary>
    [Register("views.ListEditText")]
    public class ListEditText : EditText
    {
        private List<ListableObject> items = new List<ListableObject>();
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int selectedIndex = -1;

        public event EventHandler<ListableObject> ItemChanged;

        public ListEditText(Context context) : base(context)
        {
            Initialize();
        }

        public ListEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ListEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            Focusable = false;
            Click += (o, e) => ShowList();
        }

        public void SetListableObjects(IEnumerable<ListableObject> objects)
        {
            // The items are copied into a new list, so later changes to the source sequence do not
            // reach the picker. Selecting the first item here raises no event.
            items = objects.ToList();
            SetSelectionIndex(items.Count > 0 ? 0 : -1);
        }

        /// <summary>
        /// Null when nothing is selected (an empty list, or index -1).
        /// </summary>
        public ListableObject GetSelection()
        {
            return selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null;
        }

        /// <summary>
        /// No range check is made: an out-of-range index behaves like -1, giving a null selection
        /// and empty text.
        /// </summary>
        public void SetSelectionIndex(int index)
        {
            selectedIndex = index;
            Text = GetSelection()?.GetListText() ?? "";
        }

        /// <summary>
        /// Raises ItemChanged for the current selection, which may be null, as if the user had
        /// picked it.
        /// </summary>
        public void ForceInvokeEvent()
        {
            ItemChanged?.Invoke(this, GetSelection());
        }

        private void ShowList()
        {
            // The adapter starts with its own copy of all items; typing in the search box replaces
            // Shown and leaves items untouched.
            var adapter = new PickAdapter(Context, items.ToList());
            var search = new EditText(Context);
            search.Hint = Context.GetString(Resource.String.listedittext_search_hint);
            search.TextChanged += (o, e) =>
            {
                var filter = search.Text.Trim();
                // An item with null list text is matched as empty text. The match ignores case
                // under the current culture, so "ma" finds "Madrid".
                adapter.Shown = items.Where(x => (x.GetListText() ?? "").Contains(filter, StringComparison.CurrentCultureIgnoreCase)).ToList();
                adapter.NotifyDataSetChanged();
            };
            new AlertDialog.Builder(Context)
                .SetView(search)
                .SetAdapter(adapter, (o, e) =>
                {
                    // The tapped position refers to the filtered list and is mapped back to items.
                    // Example: after filtering, Shown = [Madrid], whose index in items is 3;
                    // tapping position 0 selects index 3. With duplicates, IndexOf returns the
                    // first equal item.
                    SetSelectionIndex(items.IndexOf(adapter.Shown[e.Which]));
                    ItemChanged?.Invoke(this, GetSelection());
                })
                .SetNegativeButton(Context.GetString(Resource.String.listedittext_cancel), (o, e) => { })
                .Create()
                .Show();
        }

        private class PickAdapter : ArrayAdapter<ListableObject>
        {
            public List<ListableObject> Shown;

            /// <summary>
            /// The base adapter receives the initial list, but Count and GetView read Shown, so a
            /// replaced Shown takes over after NotifyDataSetChanged.
            /// </summary>
            public PickAdapter(Context context, List<ListableObject> shown) : base(context, 0, shown)
            {
                Shown = shown;
            }

            public override int Count => Shown.Count;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled TextView is reused; otherwise a plain TextView is created for the
                // row.
                var text = convertView as TextView ?? new TextView(Context);
                text.Text = Shown[position].GetListText();
                return text;
            }
        }
    }
}

/*
 * A button that opens a multi-choice dialog over a list of strings on click and shows the chosen
 * ones, comma-separated, as its text. SetItems must run before a click or either query, because it
 * creates the items and two parallel flag arrays. Ticking boxes edits the live flags. OK copies
 * them into the saved copy and refreshes the text, while Cancel or cancelling the dialog copies
 * the saved copy back, undoing the edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

using MeltaRo;

namespace Diarium
{
    /// <summary>
    /// Gives the class a fixed Java name so Android layouts can refer to it by that name.
    /// </summary>
    [Register("zenvafen.diarium.MultiSelectionSpinner")]
    public class MultiSelectionSpinner : Button
    {
        private string[] _items;
        private bool[] mSelection;
        private bool[] mSelectionAtStart;

        public MultiSelectionSpinner(Context context) : base(context)
        {
        }

        public MultiSelectionSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MultiSelectionSpinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override bool PerformClick()
        {
            AlertDialog dialog = new AlertDialog.Builder(Context)
                .SetTitle(Resource.String.SelectDrives)
                .SetMultiChoiceItems(_items, mSelection, (sender, args) => { mSelection[args.Which] = args.IsChecked; })
                .SetNegativeButton(Resource.String.Cancel, (sender, args) => { mSelectionAtStart.CopyTo(mSelection, 0); })
                .SetPositiveButton(Resource.String.OK, (sender, args) => { mSelection.CopyTo(mSelectionAtStart, 0); Text = GetSelectedItemsAsString(); }).Show();
            // Covers cancelling without a button, such as the back key, restoring flags the same
            // way Cancel does.
            dialog.CancelEvent += (sender, args) => { mSelectionAtStart.CopyTo(mSelection, 0); };

            // base.PerformClick is not called, so click listeners attached to the button do not
            // fire.
            return true;
        }

        public void SetItems(string[] items)
        {
            _items = items;
            // Every item starts selected, so before any edit all indices are reported and all
            // names listed.
            mSelection = Enumerable.Repeat(true, _items.Length).ToArray();
            mSelectionAtStart = Enumerable.Repeat(true, _items.Length).ToArray();
        }


        public List<int> GetSelectedIndices()
        {
            List<int> selection = new List<int>();
            for (int i = 0; i < _items.Length; ++i)
            {
                if (mSelection[i])
                {
                    selection.Add(i);
                }
            }

            return selection;
        }


        public string GetSelectedItemsAsString()
        {
            StringBuilder sb = new StringBuilder();
            bool foundOne = false;
            for (int j = 0; j < _items.Length; ++j)
            {
                if (mSelection[j])
                {
                    if (foundOne)
                    {
                        sb.Append(", ");
                    }
                    foundOne = true;

                    sb.Append(_items[j]);
                }
            }

            string selectedItemsString = sb.ToString();

            // An empty result (nothing selected or no items) shows "-" instead; e.g. items A, B, C
            // with only A and C checked give "A, C".
            return selectedItemsString == string.Empty ? "-" : selectedItemsString;
        }
    }
}

/*
 * Lists the saved diary templates plus a "new template" entry at the end. Opened from
 * DetailsActivity, tapping a saved template inserts it into the entry. Anywhere else, or for the
 * new entry, tapping opens TemplateActivity for that template ID. The adapter picks each row's
 * icon from the same two facts: whether the template is stored and which activity hosts the list.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Dialog;
using MeltaRo;
using static MeltaRo.Localized;

namespace Diarium
{
    sealed class TemplatesDialog : DialogFragment
    {
        List<DiaryTemplate> templates;

        public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
        {
            View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_templates, null);
            // Union keeps the stored templates first and adds the fresh one after them, so it is
            // the last row.
            templates = DatabaseHelper.GetTemplates().Union([DiaryTemplate.New()]).ToList();

            var templateList = view.FindViewById<ListView>(Resource.Id.list_container);
            templateList.Adapter = new TemplatesAdapter(Activity, templates);
            templateList.ItemClick += TemplateList_ItemClick;

            var builder = new MaterialAlertDialogBuilder(Activity)
                .SetView(view)
                .SetTitle(Activity is DetailsActivity
                    ? Resource.String.use_template
                    : Resource.String.manage_templates)
                .SetPositiveButton(Resource.String.close);

            // Only inside DetailsActivity is there a button that jumps to settings for managing
            // templates.
            if (Activity is DetailsActivity)
                builder.SetNeutralButton(Resource.String.my_templates, (_, _) => StartActivity(new Intent(Activity, typeof(SettingsActivity))));
            return builder.Create();
        }

        void TemplateList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var template = templates[e.Position];
            // Insertion needs both the details screen and a stored template. The new entry always
            // goes to TemplateActivity, as do all entries outside the details screen.
            if (Activity is DetailsActivity details && template.IsInDatabase)
                details.InsertTemplate(template);
            else
                Context.StartActivity(new Intent(Activity, typeof(TemplateActivity)).PutExtra("templateId", template.TemplateId));

            Dismiss();
        }
    }

    sealed class TemplatesAdapter : ArrayAdapter<DiaryTemplate>
    {
        public TemplatesAdapter(Context context, IList<DiaryTemplate> objects) 
            :  base(context, Resource.Layout.item_template, Resource.Id.item_text, objects) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = base.GetView(position, convertView, parent);
            var template = GetItem(position);

            // New template
            var iconId = !template.IsInDatabase
                ? Resource.Drawable.plus_24px
                : view.Context is DetailsActivity
                ? Resource.Drawable.ic_diary
                : Resource.Drawable.ic_gear;
            var icon = view.Context.GetDrawable(iconId);

            view.FindViewById<TextView>(Resource.Id.item_text).Text = template.Name;
            view.FindViewById<ImageView>(Resource.Id.itemIcon).SetImageDrawable(icon);

            return view;
        }
    }
}

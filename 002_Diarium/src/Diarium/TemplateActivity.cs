/*
 * Edits one entry template, or a new one when the "templateId" extra finds none. The fields are
 * filled from the template. On leaving, every field is compared against it: unchanged edits just
 * finish, while changes prompt to discard or save. Saving copies the fields back and passes the
 * template, with the default flag, to DatabaseHelper.AddOrUpdateTemplate. Deleting asks for
 * confirmation first, and both saving and deleting end by finishing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.AppBar;
using Google.Android.Material.Dialog;
using Google.Android.Material.TextField;
using MeltaRo;
using static AndroidX.AppCompat.Widget.Toolbar;

namespace Diarium {
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.ScreenSize)]
    internal sealed class TemplateActivity : AppCompatActivity {
        DiaryTemplate template;
        CheckBox defaultCheckbox;
        TextInputEditText nameBox, headingBox, tagsBox;
        RichTextView richTextView;

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            EdgeToEdge.Enable(this);
            SetContentView(Resource.Layout.activity_template);

            // A missing extra reads as 0. Whenever GetTemplate yields null, a fresh template is
            // created that is not yet in the database.
            template = DatabaseHelper.GetTemplate(Intent.GetIntExtra("templateId", 0))
                       ?? DiaryTemplate.New(null);

            MaterialToolbar toolbar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
            toolbar.NavigationClick += (_, _) => OnBackPressedDispatcher.OnBackPressed();
            toolbar.MenuItemClick += Toolbar_MenuItemClick;
            // The delete action, and the template's own name as the title, are offered only for
            // templates already stored.
            toolbar.Menu.FindItem(Resource.Id.action_delete).SetVisible(template.IsInDatabase);
            toolbar.Title = template.IsInDatabase ? template.Name : R.New_template;
            Tools.SetWindowInsetsListener(toolbar, (v, insets) => toolbar.SetPadding(insets.Left, 0, insets.Right, 0));

            defaultCheckbox = FindViewById<CheckBox>(Resource.Id.checkbox_default);
            nameBox = FindViewById<TextInputEditText>(Resource.Id.templateBox);
            headingBox = FindViewById<TextInputEditText>(Resource.Id.headingBox);
            tagsBox = FindViewById<TextInputEditText>(Resource.Id.tagsBox);
            richTextView = FindViewById<RichTextView>(Resource.Id.richtext_view);
            richTextView.Initialize(this);

            richTextView.UpdateHtml(template.Text);
            nameBox.Text = template.Name;
            headingBox.Text = template.Heading;
            tagsBox.Text = template.Tags;
            tagsBox.GetInputLayout().PlaceholderText = DiaryTemplate.GetTagsPlaceholder();
            defaultCheckbox.Checked = template.IsDefaultTemplate;

            // This callback intercepts every back press, including the toolbar's navigation
            // button, which goes through OnBackPressedDispatcher. Finish is what actually closes
            // the screen.
            OnBackPressedDispatcher.AddCallback(this, new MyOnBackPressedCallback(() => {
                // All five editable values must match for a silent exit; a single differing field
                // is enough to show the dialog.
                if (nameBox.Text == template.Name && headingBox.Text == template.Heading &&
                    richTextView.GetHtml() == template.Text && tagsBox.Text == template.Tags &&
                    defaultCheckbox.Checked == template.IsDefaultTemplate) {
                    Finish();
                    return;
                }

                new MaterialAlertDialogBuilder(this)
                    .SetTitle(Resource.String.Cancel_edit_title).SetMessage(Resource.String.Cancel_edit_template_message)
                    .SetNegativeButton(Resource.String.Cancel, (_, _) => Finish())
                    .SetPositiveButton(Resource.String.Save, (_, _) => Save_Click()).Show();
            }));
        }

        void Toolbar_MenuItemClick(object sender, MenuItemClickEventArgs e) {
            if (e.Item.ItemId == Resource.Id.action_save)
                Save_Click();
            else if (e.Item.ItemId == Resource.Id.action_delete)
                Helper.ConfirmDelete(R.Template, () => {
                    DatabaseHelper.DeleteTemplate(template);
                    Finish();
                });
        }

        /// <summary>
        /// Writes the edited values into the same template object, then stores it and closes the
        /// screen.
        /// </summary>
        void Save_Click() {
            template.Name = nameBox.Text;
            template.Heading = headingBox.Text;
            template.Text = richTextView.GetHtml();
            template.Tags = tagsBox.Text;
            DatabaseHelper.AddOrUpdateTemplate(template, defaultCheckbox.Checked);
            Finish();
        }
    }
}

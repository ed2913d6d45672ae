/*
 * Document list screen: the presenter pushes documents through SetDocuments, which fills a
 * RecyclerView, and a tapped row asks for storage permissions before the document is reported back
 * with DocumentSelected. FileExist, SaveFile and ShareFile work on files in a Ralsaren-DPT folder
 * under the app's external files directory, and each resolves the document name through
 * ResolveDocumentFile so a name cannot point outside that folder. UpdateListInfo only refreshes
 * the adapter that SetDocuments created, so SetDocuments must run first.
 */
using AndroidX.RecyclerView.Widget;
using Droid.UI;
using Android.Views;
using static Android.Views.View;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using App = Android.App.Application;
using Droid.Utils;
using Android.Content.PM;
using Android.Content;
using Java.IO;
using Android.OS;
using Android.Webkit;
using System;
using Java.Nio;
using Java.Nio.Channels;
using Ralsaren.Domain;
using System.Threading.Tasks;
using System.Linq;
using Ralsaren.Presentation.UI.Features.DocumentList;
using Ralsaren.Domain.Model;
using System.Collections.Generic;
using Android.Net;
using static System.Net.Mime.MediaTypeNames;
using Java.Lang;
using AndroidX.Fragment.App;

namespace Ralsaren.Droid.UI.Features.DocumentList
{

    public class DocumentListFragment : BaseFragment<DocumentListPresenter>,DocumentListUI
    {
        private RecyclerView recyclerViewDocument;
        private RecyclerView.LayoutManager layoutManagerDocument;
        private DocumentAdapter adapterDocument;


        #region Builder

        internal static DocumentListFragment NewInstance()
        {
            return new DocumentListFragment();
        }




        #endregion
        /// <summary>
        /// Gives the presenter this fragment as its view so it can call the DocumentListUI methods
        /// below.
        /// </summary>
        protected override void AssingPresenterView()
        {
            presenter.View = this;
        }

        /// <summary>
        /// Back navigation is left to the presenter; the list is laid out vertically by a
        /// LinearLayoutManager.
        /// </summary>
        protected override void AssingViews(View view)
        {
            view.FindViewById(Resource.Id.back_img).Click += delegate (object o, System.EventArgs e)
            {
                presenter.BackClicked(); 
            };
            recyclerViewDocument = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewDocument);
            layoutManagerDocument = new LinearLayoutManager(Context);
            recyclerViewDocument.SetLayoutManager(layoutManagerDocument);
        }

        /// <summary>
        /// Each call replaces the adapter. The click handler looks the row up with ElementAt on the
        /// same enumerable, so a lazy sequence is enumerated again on every tap and must still
        /// yield the same order.
        /// </summary>
        public void SetDocuments(IEnumerable<Document> list)
        {
            adapterDocument = new DocumentAdapter(Context, list);

            adapterDocument.OnItemClick += new System.Action<int>((pos) =>
            {
                ShowRequestFilePermissionsDialog(list.ElementAt(pos));
            });
            recyclerViewDocument.SetAdapter(adapterDocument);
        }

        protected override int GetFragmentLayout()
        {
            return Resource.Layout.document_list_fragment;
        }

        /// <summary>
        /// Permissions requested below API 33.
        /// </summary>
        private readonly string[] _requestFilePermissions = new string[]
        {
            "android.permission.WRITE_EXTERNAL_STORAGE",
            "android.permission.READ_EXTERNAL_STORAGE"
        };

        /// <summary>
        /// From API 33 the legacy storage permissions give way to this single media permission.
        /// </summary>
        private readonly string[] _requestFilePermissions33 = new string[]
{
            "android.permission.READ_MEDIA_IMAGES"
};

        private async Task ShowRequestFilePermissionsDialog(Document document)
        {
            PermissionHelperDialogFragment permissionsSnackBar;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 33)
            {
                permissionsSnackBar = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions33);
            }
            else
            {
                permissionsSnackBar = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions);
            }
            // Waits for the dialog's answer; PERMISSION_DIALOG is the tag it is shown under.
            var hasPermissions = await permissionsSnackBar.ShowRequestPermissionsAsync(
                Activity,
                FragmentManager,
                "PERMISSION_DIALOG");

            // On refusal the user sees the settings hint, and the presenter is never told about
            // the selection.
            if (!hasPermissions)
            {
                ShowDialog("La aplicación no tiene los permisos necesarios para realizar esta operación. Revise los ajustes y vuelva a probar.", "msg_ok", null);

                return;
            }

            presenter.DocumentSelected(document);
        }

        /// <summary>
        /// Returns null when the name escapes the folder. For example, "../x.pdf" or an absolute
        /// path fails. Canonical paths resolve ".." and links. The trailing separator stops a
        /// sibling such as "Ralsaren-DPT2" from passing the prefix test.
        /// </summary>
        private static File ResolveDocumentFile(File folder, string name)
        {
            File fileOut = new File(folder, name);
            string folderPath = folder.CanonicalPath + File.Separator;
            if (!fileOut.CanonicalPath.StartsWith(folderPath, StringComparison.Ordinal))
            {
                return null;
            }
            return fileOut;
        }

        public bool FileExist(Document document)
        {
            // GetExternalFilesDir with an empty type returns the app's own external files root;
            // Mkdirs creates Ralsaren-DPT when missing and does nothing when it exists.
            File file = new File(App.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            file.Mkdirs();
            File fileOut = ResolveDocumentFile(file, document.Nombre);
            // A name rejected by ResolveDocumentFile is reported as not existing.
            if (fileOut != null && fileOut.Exists())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first document supplies the file name and the second supplies the Base64 content in
        /// Archivo, so the two can come from different objects.
        /// </summary>
        public void SaveFile(Document document, Document data)
        {
                    File file = new File(App.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
                    file.Mkdirs();
                    File fileOut = ResolveDocumentFile(file, document.Nombre);
                    if (fileOut == null)
                    {
                        // An escaping name stops the save before any stream is opened.
                        throw new Java.IO.IOException("Invalid document name: " + document.Nombre);
                    }
                    // FileOutputStream on a File replaces any existing file of that name.
                    Java.IO.FileOutputStream fileOutputStream = new Java.IO.FileOutputStream(fileOut);
                    // Convert.FromBase64String throws FormatException on text that is not valid
                    // Base64.
                    byte[] bb = System.Convert.FromBase64String(data.Archivo);
                    fileOutputStream.Write(bb, 0, bb.Length);
                    fileOutputStream.Close();
        }

        public void ShareFile(Document document)
        {
            File file = new File(Android.App.Application.Context.GetExternalFilesDir(""), "Ralsaren-DPT");
            file.Mkdirs();
            File fileOut = ResolveDocumentFile(file, document.Nombre);
            if (fileOut != null && fileOut.Exists())
            {
                var authority = DomainConstants.MyFileProvider;
                // A content URI from FileProvider lets the receiving app read the file without
                // file system access to this folder.
                var fileUri = FileProvider.GetUriForFile(Activity, authority, fileOut);

                Intent intent;

                intent = new Intent(Intent.ActionView);

                // The type is chosen from the text after the last dot, compared case-sensitively:
                // "a.pdf" gets application/pdf, while "a.PDF" or any other extension matches no
                // case and leaves the intent without data or type.
                var nombreArchivo = document.Nombre.Split(".");

                switch (nombreArchivo[nombreArchivo.Length - 1])
                {
                    case "pdf":
                        intent.SetDataAndType(fileUri, "application/pdf");
                        break;
                    case "doc":
                        intent.SetDataAndType(fileUri, "application/msword");
                        break;
                    case "docx":
                        intent.SetDataAndType(fileUri, "application/msword");
                        break;
                    case "jpg":
                        intent.SetDataAndType(fileUri, "image/*");
                        break;
                }
                // SetFlags replaces every flag with NoHistory, so the read grant has to be added
                // afterwards.
                intent.SetFlags(ActivityFlags.NoHistory);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                var result = Intent.CreateChooser(intent, "");
                // Each activity that resolves the chooser intent is granted read and write access
                // to the URI.
                var resInfoList = Activity.PackageManager.QueryIntentActivities(result, PackageInfoFlags.MatchDefaultOnly);

                foreach (ResolveInfo resolveInfo in resInfoList)
                {
                    string packageName = resolveInfo.ActivityInfo.PackageName;
                    Activity.GrantUriPermission(packageName, fileUri, ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
                }

                // If nothing can handle the intent, the exception is swallowed and the method
                // returns without any message.
                try
                {
                    StartActivity(result);
                }
                catch (ActivityNotFoundException)
                {
                }
            }
        }

        public void UpdateListInfo()
        {
            // Throws if SetDocuments has not yet created the adapter.
            adapterDocument.NotifyDataSetChanged();
        }
    }
}

/*
 * A dialog that collects the fields of a PajeraAutorizacion form and an owner's signature, writes
 * them to a PDF, previews the PDF, and hands it to the presenter as an attachment. NewInstance
 * injects the presenter, OnCreate resolves GeneratePDFUseCase from Splat, and OnViewCreated binds
 * the views and shows the form. Preview asks for file permissions, builds a path from the owner
 * name, replaces any existing file, generates the PDF and renders its pages into a list. Attach
 * reads the file at pathFile, which only a previous preview sets, and passes it to the presenter
 * as base64. The dialog then closes.
 */
using Android.App;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Ralsaren.Presentation.UI.Features.Inspection;
using Droid.Utils;
using System.Threading.Tasks;
using AlertDialog = Android.App.AlertDialog;
using Application = Android.App.Application;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using Android.Content;
using AndroidX.Core.Content;
using Java.IO;
using Stream = System.IO.Stream;
using Ralsaren.Domain.Model;
using Ralsaren.Domain;
using Ralsaren.Domain.UseCase;
using Ralsaren.Droid.UI.Controls;
using Splat;

namespace Ralsaren.Droid.UI.Features.Inspection
{
    public class InspectionCreateAuthorizationDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Shared between the preview and attach handlers. It stays empty until a preview runs, and
        /// it becomes null when permissions are refused. Attach checks both cases with
        /// IsNullOrEmpty.
        /// </summary>
        private string pathFile = string.Empty;
        private InspectionPresenter presenter;
        private LinearLayout lnlPreviewPdfAuthorization;
        private ScrollView svFormPdfAuthorization;
        private TextView buttonClose;
        private TextView buttonPreview;
        private TextView buttonToAttach;
        private TextView buttonCancelAttach;
        private EditText editPoligono;
        private EditText editParcela;
        private EditText editDay;
        private EditText editMonth;
        private EditText editYear;
        private ListView pdfListView;
        private EditText editOwnerName;
        private EditText editOwnerDni;
        private EditText editOwnerPhone;
        private EditText editOwnerDomicile;
        private EditText editOwnerMunicipality;
        private EditText editProviderName;
        private EditText editSignName;
        private EditText editSignPlace;
        private EditText editSignDay;
        private EditText editSignMonth;
        private EditText editSignYear;
        private Android.Views.View eraseOwner;
        private Android.Views.View paintOwner;
        private SignaturePad signOwner;
        private ImageView oldOwner;
        private GeneratePDFUseCase generateStorePDFUseCase;
        /// <summary>
        /// Requested on devices below API 33 (Tiramisu).
        /// </summary>
        private readonly string[] _requestFilePermissions = new[]
{
           global::Android.Manifest.Permission.WriteExternalStorage,
           global::Android.Manifest.Permission.ReadExternalStorage,
       };

        /// <summary>
        /// Requested instead of the storage pair on API 33 and above.
        /// </summary>
        private readonly string[] _requestFilePermissions33 = new[]
               {
           global::Android.Manifest.Permission.ReadMediaImages,
       };

        /// <summary>
        /// The presenter is stored only in a field, not in the fragment's arguments. Creating the
        /// fragment any other way leaves presenter unset, and the error and attach paths depend on
        /// it.
        /// </summary>
        public static InspectionCreateAuthorizationDialogFragment NewInstance(InspectionPresenter presenter)
        {
            var frag = new InspectionCreateAuthorizationDialogFragment();
            frag.SetPresenter(presenter);
            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The style is set in OnCreate, before the dialog is built, so the AutorizacionDialog
            // style takes effect.
            SetStyle(AndroidX.Fragment.App.DialogFragment.StyleNormal, Resource.Style.AutorizacionDialog);
            generateStorePDFUseCase = DependencyResolverMixins.GetService<GeneratePDFUseCase>(Locator.Current);
        }

        public override global::Android.Views.View? OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup? container, Bundle? savedInstanceState)
        {
            // attachToRoot is false because the DialogFragment adds the returned view to its
            // window itself.
            var view = inflater.Inflate(Resource.Layout.inspections_authorization, container, false);
            return view;
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            AssingViews(view);
            // The dialog always opens on the form, with the preview hidden.
            ShowLayoutPreviewPdf(false);
        }

        /// <summary>
        /// Every view field is assigned here. ShowLayoutPreviewPdf and the click handlers
        /// dereference those fields, so this method must run before any of them.
        /// </summary>
        void AssingViews(global::Android.Views.View view)
        {
            buttonClose = view.FindViewById<TextView>(Resource.Id.close);
            buttonPreview = view.FindViewById<TextView>(Resource.Id.buttonPreview);
            buttonToAttach = view.FindViewById<TextView>(Resource.Id.buttonToAttach);
            buttonCancelAttach = view.FindViewById<TextView>(Resource.Id.buttonCancelAttach);
            editOwnerName = view.FindViewById<EditText>(Resource.Id.name);
            editOwnerDni = view.FindViewById<EditText>(Resource.Id.dni);
            editOwnerPhone = view.FindViewById<EditText>(Resource.Id.phone);
            editPoligono = view.FindViewById<EditText>(Resource.Id.poligono);
            editParcela = view.FindViewById<EditText>(Resource.Id.parcela);
            editOwnerDomicile = view.FindViewById<EditText>(Resource.Id.domicilio);
            editOwnerMunicipality = view.FindViewById<EditText>(Resource.Id.municipioPropietario);
            editDay = view.FindViewById<EditText>(Resource.Id.diaDate);
            editMonth = view.FindViewById<EditText>(Resource.Id.mesDate);
            editYear = view.FindViewById<EditText>(Resource.Id.yearDate);
            editProviderName = view.FindViewById<EditText>(Resource.Id.nombreProveedor);
            editSignPlace = view.FindViewById<EditText>(Resource.Id.lugarSignDate);
            editSignDay = view.FindViewById<EditText>(Resource.Id.diaSignDate);
            editSignMonth = view.FindViewById<EditText>(Resource.Id.mesSignDate);
            editSignYear = view.FindViewById<EditText>(Resource.Id.yearSignDate);
            editSignName = view.FindViewById<EditText>(Resource.Id.nombreFirma);
            pdfListView = view.FindViewById<ListView>(Resource.Id.list);
            lnlPreviewPdfAuthorization = view.FindViewById<LinearLayout>(Resource.Id.layoutPreview);
            svFormPdfAuthorization = view.FindViewById<ScrollView>(Resource.Id.scrollForm);
            buttonClose.Click += (o, e) =>
            {
                Dismiss();
            };
            buttonPreview.Click += ButtonPreview_Click;
            buttonToAttach.Click += ButtonToAttach_Click;
            // Cancel only switches back to the form. pathFile and the generated file are kept.
            buttonCancelAttach.Click += (o, e) =>
            {
                ShowLayoutPreviewPdf(false);
            };

            eraseOwner = view.FindViewById<Android.Views.View>(Resource.Id.eraseOwner);
            signOwner = view.FindViewById<SignaturePad>(Resource.Id.signPadOwner);
            paintOwner = view.FindViewById<Android.Views.View>(Resource.Id.viewSignOwner);
            oldOwner = view.FindViewById<ImageView>(Resource.Id.imgOldOwner);

            // Clears both the image holding an earlier signature and the live pad, so neither
            // shows up in the next capture of paintOwner.
            eraseOwner.Click += (o, e) =>
            {
                oldOwner.SetImageResource(Android.Resource.Color.Transparent);
                signOwner.Clear();
            };
        }

        private void SetPresenter(InspectionPresenter presenter)
        {
            this.presenter = presenter;
        }

        /// <summary>
        /// An async void event handler. Exceptions thrown after an await are not returned to the
        /// caller. The steps are: switch to the preview layout, snapshot the signature, build the
        /// model, get a path through the permission dialog, and then generate and render the PDF.
        /// </summary>
        private async void ButtonPreview_Click(object? sender, System.EventArgs e)
        {
            ShowLayoutPreviewPdf(true);

            // The signature is taken from the paintOwner view's drawing, not read from the pad.
            // GetBitmap64 recycles this bitmap after encoding it.
            var bitmap = BitmapUtils.LoadBitmapFromView(paintOwner);
            var signString = GetBitmap64(bitmap);
            // Each null or empty field is turned into string.Empty, so the model never carries
            // null strings. This also covers a null signString when no bitmap was produced.
            PajeraAutorizacion pajeraAutorizacion = new PajeraAutorizacion() 
            { 
            OwnerName=!string.IsNullOrEmpty(editOwnerName.Text)?editOwnerName.Text: string.Empty,
            OwnerDni= !string.IsNullOrEmpty(editOwnerDni.Text) ? editOwnerDni.Text : string.Empty,
            OwnerPhone= !string.IsNullOrEmpty(editOwnerPhone.Text) ? editOwnerPhone.Text : string.Empty,
            Poligono= !string.IsNullOrEmpty(editPoligono.Text) ? editPoligono.Text : string.Empty,
            Parcela= !string.IsNullOrEmpty(editParcela.Text) ? editParcela.Text : string.Empty,
            OwnerDomicile= !string.IsNullOrEmpty(editOwnerDomicile.Text) ? editOwnerDomicile.Text : string.Empty,
            Municipality= !string.IsNullOrEmpty(editOwnerMunicipality.Text) ? editOwnerMunicipality.Text : string.Empty,
            Day= !string.IsNullOrEmpty(editDay.Text) ? editDay.Text : string.Empty,
            Month= !string.IsNullOrEmpty(editMonth.Text) ? editMonth.Text : string.Empty,
            Year= !string.IsNullOrEmpty(editYear.Text) ? editYear.Text : string.Empty,
            ProviderName= !string.IsNullOrEmpty(editProviderName.Text) ? editProviderName.Text : string.Empty,
            SignOwner= !string.IsNullOrEmpty(signString) ? signString : string.Empty,
            SignPlace= !string.IsNullOrEmpty(editSignPlace.Text) ? editSignPlace.Text : string.Empty,
            SignDay= !string.IsNullOrEmpty(editSignDay.Text) ? editSignDay.Text : string.Empty,
            SignMonth= !string.IsNullOrEmpty( editSignMonth.Text) ? editSignMonth.Text : string.Empty,
            SignYear= !string.IsNullOrEmpty(editSignYear.Text) ? editSignYear.Text : string.Empty,
            SignName= !string.IsNullOrEmpty(editSignName.Text) ? editSignName.Text : string.Empty,
            };

            // Returns null when the user refuses permissions. In that case the preview layout
            // stays visible with an empty list.
            pathFile = await GetPDFPathForStore(pajeraAutorizacion);

            if (string.IsNullOrEmpty(pathFile))
            {
                return;
            }
            
            // The path depends only on the owner name, so a second preview for the same owner
            // would hit the old file. It is deleted first so the use case writes a fresh one.
            if (FileExist(pathFile))
            {
                //If File exist deleted for update to new
                FileDelete(pathFile);
            }

            // The use case reports success as a bool rather than by throwing. Only a true result
            // leads to rendering.
            bool ok = await generateStorePDFUseCase.Execute(pathFile, pajeraAutorizacion);
            
            if (ok)
            {
                PreviewPDF(pathFile);

            }
            else
            {
                // On failure the preview layout remains visible and pathFile still points to the
                // path, even though no new file was written.
                presenter.View.ShowDialog("store_pdf_error", "msg_ok");
            }
        }

        /// <summary>
        /// Does nothing unless a preview set pathFile and the file exists on disk. On success it
        /// hands the whole file to the presenter and closes the dialog.
        /// </summary>
        private void ButtonToAttach_Click(object? sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(pathFile))
            {
                return;
            }
            
            File file = new File (pathFile);
            if (file.Exists())
            {
                string fileProvider = DomainConstants.MyFileProvider;
                // The file is exposed through the FileProvider authority in
                // DomainConstants.MyFileProvider. It is then read back through the content
                // resolver rather than opened by path.
                Uri? uriPath = FileProvider.GetUriForFile(Activity, fileProvider, file);

                if (uriPath != null)
                {

                    using (var stream = Activity.ContentResolver.OpenInputStream(uriPath))
                    {

                        // The whole PDF is buffered in memory and base64-encoded, so the string is
                        // about 4/3 the file size. For example, 30,000 bytes become 40,000
                        // characters.
                        var ms = new System.IO.MemoryStream();
                        stream.CopyTo(ms);
                        byte[] bytes = ms.ToArray();
                        string base64 = System.Convert.ToBase64String(bytes);
                        var fileName = GetFileName(uriPath);
                        // Splitting at the last dot keeps the whole name, so an owner name such as
                        // "J. Ruiz" stays in the name and "pdf" is the extension.
                        int lastDot = fileName.LastIndexOf('.');
                        // For example, "PajeraAutorizacion_Ana.pdf" splits into
                        // "PajeraAutorizacion_Ana" and "pdf".
                        var file_name = new[] { fileName.Substring(0, lastDot), fileName.Substring(lastDot + 1) };

                        // The extension is lowercased, so "PDF" and "pdf" reach the presenter the
                        // same way.
                        presenter.AddAdjunto(base64, file_name[0], file_name[1].ToLower());
                        Dismiss();
                    }

                }
            }
            

        }

        /// <summary>
        /// Exactly one of the two containers is visible at a time: the preview list or the form.
        /// </summary>
        private void ShowLayoutPreviewPdf(bool showLayout)
        {
            if (showLayout)
            {
                lnlPreviewPdfAuthorization.Visibility = ViewStates.Visible;
                svFormPdfAuthorization.Visibility = ViewStates.Gone;
            }
            else
            {
                lnlPreviewPdfAuthorization.Visibility = ViewStates.Gone;
                svFormPdfAuthorization.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Content URIs are resolved to the provider's display name. Otherwise, or when the query
        /// returns no row, the name is the last path segment; for example,
        /// "/files/Ralsaren-DPT/a.pdf" gives "a.pdf".
        /// </summary>
        private string GetFileName(Uri uri)
        {
            string result = null;

            if (uri.Scheme.Equals("content"))
            {
                ICursor cursor = Activity.ContentResolver.Query(uri, null, null, null, null);
                try {
                    if (cursor != null && cursor.MoveToFirst())
                    {
                        // OpenableColumns.DisplayName is the "_display_name" column, so both
                        // branches read the same column.
                        result = Build.VERSION.SdkInt >= BuildVersionCodes.Q ?
                            cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName)) :                           
                            cursor.GetString(cursor.GetColumnIndex("_display_name"));                     
                    }
                } finally {
                    // The finally block closes the cursor even if reading the column throws.
                    if (cursor != null)
                        cursor.Close();
                }
            }
            if (result == null)
            {
                // A path with no '/' is returned whole.
                result = uri.Path;
                int cut = result.LastIndexOf('/');
                if (cut != -1)
                {
                    result = result.Substring(cut + 1);
                }
            }
            return result;
        }

        /// <summary>
        /// Encodes the bitmap as PNG and returns it as base64. PNG is lossless, so the quality
        /// value of 100 has no effect. The bitmap is recycled afterwards, so callers must not use
        /// it again. A null bitmap yields null.
        /// </summary>
        private string GetBitmap64(Bitmap bitmap)
        {

            if (bitmap!=null)
            {
                byte[] byteArray;
                using (var stream = new System.IO.MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    byteArray = stream.ToArray();

                }
            bitmap.Recycle();
                return System.Convert.ToBase64String(byteArray);
            }
            else
            {
                return null;
            }          

        }

        /// <summary>
        /// Does nothing when the file is missing. Otherwise PdfRenderer turns the PDF into a list
        /// of bitmaps, and a new PdfViewerAdapter replaces whatever the list showed before.
        /// </summary>
        public void PreviewPDF(string path)
        {
            File file = new File(path);
            if (file.Exists())
            {
                PdfRenderer renderer = new PdfRenderer(Android.App.Application.Context);
                var bmps = renderer.ConverPdfToBitmap(path);
                PdfViewerAdapter adapter = new PdfViewerAdapter(Android.App.Application.Context, bmps);
                pdfListView.Adapter = adapter;
                adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Returns the output path, or null when permissions are refused.
        /// </summary>
        public async Task<string> GetPDFPathForStore(PajeraAutorizacion store)
        {
            return await ShowRequestFilePermissionsDialog(store);

        }

        private async Task<string> ShowRequestFilePermissionsDialog(PajeraAutorizacion pajeraAutorizacion)
        {
            PermissionHelperDialogFragment permissionHelperDialog;
            // API 33 and above request only ReadMediaImages. Older versions request storage read
            // and write.
            if(Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
            {
                permissionHelperDialog = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions33);
            }
            else
            {
                permissionHelperDialog = PermissionHelperDialogFragment.NewInstance(_requestFilePermissions);
            }

            // Waits for the user's answer in the permission dialog, which is shown with the
            // "PERMISSION_DIALOG" tag on this fragment's FragmentManager.
            bool ok = await permissionHelperDialog.ShowRequestPermissionsAsync(Activity, FragmentManager, "PERMISSION_DIALOG");
            // Read File Required Permissions Result Button: NEXT, CANCEL
            if (ok)
            {
                // Read File Required Permissions Result: SUCCESS
                var dir = new Java.IO.File(Application.Context.GetExternalFilesDir(string.Empty), "Ralsaren-DPT");
                // Mkdirs creates the "Ralsaren-DPT" folder, including any missing parents, and
                // does nothing if it already exists.
                dir.Mkdirs();

                // The owner name goes straight into the file name, so an empty name gives
                // "PajeraAutorizacion_.pdf". Two forms with the same owner name share one path.
                var file = new Java.IO.File(dir, "PajeraAutorizacion_" + pajeraAutorizacion.OwnerName + ".pdf");

                return file.AbsolutePath;
            }
            else
            {
                // Read File Required Permissions Result: CANCEL

                AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                AlertDialog alert = dialog.Create();
                // Tells the user permissions are missing before returning null, so the caller only
                // has to stop.
                presenter.View.ShowDialog("action_no_permissions", "msg_ok");
                return null;
            }
        }

        /// <summary>
        /// Equivalent to returning file.Exists() directly.
        /// </summary>
        public bool FileExist(string path)
        {
            var file = new File(path);
            if (file.Exists())
            {
                return true;
            }
            else
            {
                return false;
            }
           
        }

        public void FileDelete(string path)
        {
            var file = new File(path);
            // The boolean returned by Delete is ignored, so a failed delete goes unnoticed here.
            file.Delete();
           
        }

    }
}

/*
 * Drives a drawing screen that either starts a blank drawing or shows an existing attachment
 * read-only, and hands a finished drawing back to an inspection presenter. SetPresneterData must
 * be called before OnCreate, because OnCreate branches on the stored attachment and SaveClicked
 * forwards to the stored presenter.
 */
using Ralsaren.Presentation.Navigation;
using Presentation.UI.Base;
using Ralsaren.Domain.Model;
using Ralsaren.Domain.Model.StoreModel;
using Ralsaren.Domain;

namespace Ralsaren.Presentation.UI.Features.Inspection
{
    public class DibujoPresenter : BasePresenter<DibujoUI, IInspectionNavigator>
    {
        /// <summary>
        /// Passed straight through to the view; OnCreate always starts the screen in ModeText.
        /// </summary>
        public enum DibujoMode
        {
            ModeText = 0,
            ModeCalc = 1,
            ModePaint = 2
        }

        private AdjuntoInfo adjunto = null;
        private InspectionPresenter inspectionPresenter;

        public void SetPresneterData(AdjuntoInfo adjunto, InspectionPresenter inspectionPresenter)
        {
            this.adjunto = adjunto;
            this.inspectionPresenter = inspectionPresenter;
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // A null attachment means a new drawing, so the view gets a first empty row instead of
            // being locked.
            if (adjunto == null)
            {
                View.AddRow();
            }
            else
            {
                View.SetOnlyRead();
                View.FillAdjunto(adjunto);
            }

            SetDibujoMode(DibujoMode.ModeText);
        }

        public void SaveClicked()
        {
            var adjunto = View.GetValues();

            // A null result from the view is treated as an empty drawing and keeps the screen open
            // with a message.
            if (adjunto != null)
            {
                inspectionPresenter.AddDibujoAdjunto(adjunto);
                View.Close();
            }
            else
            {
                View.ShowDialog("dibujo_empty", "msg_ok", null);
            }
        }

        public void CancelClicked()
        {
            View.Close();
        }

        public void SetDibujoMode(DibujoMode mode)
        {
            View.SetDibujoMode(mode);
        }

        public void NewRowClicked()
        {
            View.AddRow();
        }
    }
}

/*
 * View contract for the drawing attachment screen, with its mode type taken from DibujoPresenter.
 */
using Ralsaren.Domain.Model;
using Presentation.UI.Base;
using static Ralsaren.Presentation.UI.Features.Inspection.DibujoPresenter;

namespace Ralsaren.Presentation.UI.Features.Inspection
{
    public interface DibujoUI : IBaseUI
    {
        void SetDibujoMode(DibujoMode mode);

        void AddRow();

        void Close();

        AdjuntoInfo GetValues();

        void SetOnlyRead();

        void FillAdjunto(AdjuntoInfo adjunto);
    }
}

/*
 * Binds IDibujoNavigator to BaseNavigator's inherited behaviour and adds no members of its own.
 */
using Ralsaren.Presentation.Navigation;
using Android.Content;
using Droid.Navigation;
using Presentation.Navigation.Base;


namespace Ralsaren.Droid.Navigation
{
    public class DibujoNavigator : BaseNavigator, IDibujoNavigator
    {
    }
}

/*
 * Abstract base whose subclasses each supply one display string through GetListText.
 */
namespace Ralsaren.Domain.Model.Base
{
    public abstract class ListableObject
    {
        public abstract string GetListText();
    }
}

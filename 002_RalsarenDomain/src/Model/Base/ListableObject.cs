namespace Ralsaren.Domain.Model.Base
{
    /// <summary>
    /// Any record shown in a pick list supplies its own display text here.
    /// </summary>
    public interface ListableObject
    {
        string GetListText();
    }
}

namespace Ralsaren.Data.Model.Mapper
{
    /// <summary>
    /// Base of the static mappers; holds nothing of its own.
    /// </summary>
    public class BaseMapper
    {
    }
}

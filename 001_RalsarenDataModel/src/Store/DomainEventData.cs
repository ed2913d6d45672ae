/*
 * Declares no members, so its instances carry no data.
 */
namespace Ralsaren.Data.Model.Store
{
    public class DomainEventData
    {
    }
}

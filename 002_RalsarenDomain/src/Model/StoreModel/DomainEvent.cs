/*
 * Declares a type with no properties; its only member is an empty parameterless constructor.
 */
using Ralsaren.Domain.Model.Base;

namespace Ralsaren.Domain.Model.StoreModel
{
    public class DomainEvent
    {

        public DomainEvent()
        {
            
        }
    }
}

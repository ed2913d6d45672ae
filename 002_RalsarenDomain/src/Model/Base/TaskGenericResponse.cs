/*
 * Result wrappers: the generic one carries typed Data with an error code and message, and the
 * non-generic one swaps Data for an isError flag.
 */
namespace Ralsaren.Domain.Model.Base
{
    public class TaskGenericResponse<T>
    {
        public T Data { get; set; }

        public int ErrorCode { get; set; }

        public string Message { get; set; }
    }

    public class TaskGenericResponse
    {
        public int ErrorCode { get; set; }

        public string Message { get; set; }
        public bool isError { get; set; }
    }
}

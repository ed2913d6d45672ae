/*
 * Exception type that adds a numeric Code and an Error string, both settable after construction.
 */
using System;

namespace Ralsaren.Domain.Model.Base
{
    public class ApiException : Exception
    {
        public int Code { get; set; }
        public string Error { get; set; }
    }
}

// Stands in for the maker's Telvenor.Exceptions package, which no registry serves: the base class
// of error-code classes, and the attribute that names the HTTP status a code is reported with.
using System;
using System.Net;

namespace Telvenor.Exceptions
{
    public class TelvenorHataKod
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ExceptionInfoAttribute : Attribute
    {
        public ExceptionInfoAttribute(HttpStatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}

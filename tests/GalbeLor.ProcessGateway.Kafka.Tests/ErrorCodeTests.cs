/*
 * Checks by reflection that the error-code class has two public fields, valued 9000 and 9001. Each
 * must be reported as HTTP 400 Bad Request.
 */
using System.Linq;
using System.Net;
using System.Reflection;
using Telvenor.Exceptions;
using Xunit;

namespace GalbeLor.ProcessGateway.Kafka.Tests
{
    public class ErrorCodeTests
    {
        [Fact]
        public void EachCodeIsReportedAsBadRequest()
        {
            var codes = typeof(ProcessGatewayKafkaErrorCode).GetFields()
                .Select(f => ((int)f.GetValue(null), f.GetCustomAttribute<ExceptionInfoAttribute>().StatusCode));

            Assert.Equal(new[] { (9000, HttpStatusCode.BadRequest), (9001, HttpStatusCode.BadRequest) }, codes);
        }
    }
}

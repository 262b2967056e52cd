/*
 * Error codes for this gateway, each mapped by its attribute to an HTTP 400 Bad Request status.
 */
using Telvenor.Exceptions;
using static System.Net.HttpStatusCode;

namespace GalbeLor.ProcessGateway.Kafka
{
    public class ProcessGatewayKafkaErrorCode : TelvenorHataKod
    {
        [ExceptionInfo(BadRequest)]
        public const int TopicBosOlamaz = 9000;

        [ExceptionInfo(BadRequest)]
        public const int GarupIdBosOlamaz = 9001;
    }
}

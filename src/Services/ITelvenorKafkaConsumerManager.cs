/*
 * Contract for consuming messages, stoppable through the token it takes.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GalbeLor.ProcessGateway.Kafka.Services
{
    public interface ITelvenorKafkaConsumerManager
    {
        Task ConsumeMessage(CancellationToken cancellationToken);
    }
}

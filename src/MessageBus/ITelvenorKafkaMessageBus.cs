/*
 * Contract for publishing a KafkaRequest to a topic and building consumer settings, where each
 * method accepts an optional config that replaces its defaults.
 */
using Confluent.Kafka;
using GalbeLor.ProcessGateway.Kafka.Model;
using System.Threading.Tasks;

namespace GalbeLor.ProcessGateway.Kafka.MessageBus
{
    public interface ITelvenorKafkaMessageBus
    {
        Task ProduceAsync(string topic, KafkaRequest request, ProducerConfig defaultConfig = null);
        ConsumerConfig CreateConsumerConfig(ConsumerConfig defaultConfig = null);
    }
}

/*
 * Publishes KafkaRequest objects to Kafka as JSON and builds consumer settings. Either constructor
 * fills one shared ProducerConfig with brokers and SASL credentials. ProduceAsync uses that config
 * unless the caller passes one. CreateConsumerConfig reads brokers from configuration and falls
 * back to the producer config's brokers.
 */
using Confluent.Kafka;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using GalbeLor.ProcessGateway.Kafka.Model;
using System.Threading.Tasks;

namespace GalbeLor.ProcessGateway.Kafka.MessageBus
{
    public class TelvenorKafkaMessageBus : ITelvenorKafkaMessageBus
    {
        private readonly ProducerConfig kafkaConfig;
        public IConfiguration Configuration { get; }

        public TelvenorKafkaMessageBus(IConfiguration configuration)
        {
            Configuration = configuration;
            // Reads the KafkaConfiguration keys; any missing key leaves its setting null.
            kafkaConfig = new ProducerConfig()
            {
                BootstrapServers = configuration["KafkaConfiguration:Brokers"],
                SaslUsername = configuration["KafkaConfiguration:SaslUsername"],
                SaslPassword = configuration["KafkaConfiguration:SaslPassword"],
                AllowAutoCreateTopics = true
            };
        }

        /// <summary>
        /// Leaves Configuration null, so CreateConsumerConfig without an argument takes these
        /// brokers and leaves GroupId for the caller to set.
        /// </summary>
        public TelvenorKafkaMessageBus(string brokers, string saslUsername, string saslPassword)
        {
            kafkaConfig = new ProducerConfig()
            {
                BootstrapServers = brokers,
                SaslUsername = saslUsername,
                SaslPassword = saslPassword,
                AllowAutoCreateTopics = true
            };
        }

        public async Task ProduceAsync(string topic, KafkaRequest request, ProducerConfig defaultConfig = null)
        {
            // A passed config replaces the stored one entirely and is not merged with it, so it
            // must carry its own brokers and credentials.
            defaultConfig ??= kafkaConfig;

            // A producer is built and disposed on every call, so nothing is kept between messages.
            using var producer = new ProducerBuilder<Null, string>(defaultConfig).Build();
            var message = new Message<Null, string>
            {
                Value = JsonConvert.SerializeObject(request)
            };

            // Completes once delivery is reported; a delivery failure surfaces as an exception
            // from this await.
            await producer.ProduceAsync(topic, message);
        }

        public ConsumerConfig CreateConsumerConfig(ConsumerConfig defaultConfig = null)
        {
            // A supplied config is returned unchanged. Otherwise brokers come from configuration,
            // or from the producer config when that key is missing or Configuration is null.
            // GroupId stays null when unset, so the caller must set it before subscribing.
            defaultConfig ??= new ConsumerConfig()
            {
                BootstrapServers = Configuration?["KafkaConfiguration:Brokers"] ?? kafkaConfig.BootstrapServers,
                GroupId = Configuration?["KafkaConfiguration:GroupId"],
                EnableAutoCommit = true,
                StatisticsIntervalMs = 5000,
                SessionTimeoutMs = 6000,
                AutoOffsetReset = AutoOffsetReset.Earliest,
                EnablePartitionEof = true,
                AllowAutoCreateTopics = true,
            };

            return defaultConfig;
        }
    }
}

// Stands in for a Kafka broker: librdkafka's own mock cluster, which a client made with
// test.mock.num.brokers starts on 127.0.0.1 and stops when it is disposed.
using System;
using System.Collections.Generic;
using Confluent.Kafka;

namespace KafkaBroker
{
    public class MockKafkaBroker : IDisposable
    {
        private readonly IAdminClient client;

        public MockKafkaBroker()
        {
            var config = new AdminClientConfig(new Dictionary<string, string> { ["test.mock.num.brokers"] = "1" });
            client = new AdminClientBuilder(config).Build();
            var broker = client.GetMetadata(TimeSpan.FromSeconds(10)).Brokers[0];
            BootstrapServers = broker.Host + ":" + broker.Port;
        }

        public string BootstrapServers { get; }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}

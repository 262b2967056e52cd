/*
 * Runs the message bus against a local mock Kafka broker. Each test produces two requests, reads
 * them back with a plain consumer and compares fields parsed from the JSON values. One test builds
 * the bus from configuration and checks its consumer config. The other builds it from explicit
 * settings and shows that a bus with an unreachable broker can still publish when ProduceAsync is
 * given a producer config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Confluent.Kafka;
using GalbeLor.ProcessGateway.Kafka.Constants;
using GalbeLor.ProcessGateway.Kafka.MessageBus;
using GalbeLor.ProcessGateway.Kafka.Model;
using KafkaBroker;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GalbeLor.ProcessGateway.Kafka.Tests
{
    public class MessageBusTests
    {
        [Fact]
        public async Task PublishesFromConfigurationAndReadsBackWithItsConsumerConfig()
        {
            using var broker = new MockKafkaBroker();
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["KafkaConfiguration:Brokers"] = broker.BootstrapServers,
                ["KafkaConfiguration:GroupId"] = "tests"
            }).Build();
            var bus = new TelvenorKafkaMessageBus(configuration);

            await bus.ProduceAsync(TelvenorKafkaStandartTopics.Mail, new KafkaRequest { IsletmeId = 1, Event = "Welcome" });
            await bus.ProduceAsync(TelvenorKafkaStandartTopics.Mail, new KafkaRequest { IsletmeId = 2, Event = "Invoice" });

            var values = ReadBack(bus.CreateConsumerConfig(), TelvenorKafkaStandartTopics.Mail, 2);
            // Messages can arrive in either order, so each is reduced to an "IsletmeId Event"
            // string and sorted, e.g. "1 Welcome" before "2 Invoice".
            var requests = values.Select(JObject.Parse).Select(j => (long)j["IsletmeId"] + " " + j["Event"]).OrderBy(r => r);
            Assert.Equal(new[] { "1 Welcome", "2 Invoice" }, requests);
            var passed = new ConsumerConfig { GroupId = "own" };
            // A passed config comes back as the same instance, and its single entry is still
            // GroupId, so the bus adds no settings to it.
            Assert.Same(passed, bus.CreateConsumerConfig(passed));
            Assert.Equal("own", Assert.Single(passed).Value);
        }

        [Fact]
        public async Task PublishesWithSettingsGivenDirectlyOrPassedToProduce()
        {
            using var broker = new MockKafkaBroker();
            var direct = new TelvenorKafkaMessageBus(broker.BootstrapServers, "user", "secret");
            // The .invalid top-level domain never resolves, so this bus can only publish through
            // the producer config passed to it below.
            var noBroker = new TelvenorKafkaMessageBus("no-broker.invalid:9092", null, null);

            await direct.ProduceAsync("direct", new KafkaRequest { Event = "Direct" });
            // WaitAsync caps the wait at 30 seconds, so a produce stuck on the wrong broker fails
            // the test instead of hanging it.
            await noBroker.ProduceAsync("direct", new KafkaRequest { Event = "Passed" },
                new ProducerConfig { BootstrapServers = broker.BootstrapServers }).WaitAsync(TimeSpan.FromSeconds(30));

            var config = direct.CreateConsumerConfig();
            // Subscribe needs a group id, so one is set on the returned config.
            config.GroupId = "tests";
            var values = ReadBack(config, "direct", 2);
            Assert.Equal(new[] { "Direct", "Passed" }, values.Select(v => (string)JObject.Parse(v)["Event"]).OrderBy(e => e));
        }

        private static List<string> ReadBack(ConsumerConfig config, string topic, int count)
        {
            // The 30-second token makes Consume throw if fewer than count messages arrive, instead
            // of blocking forever.
            using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            using var consumer = new ConsumerBuilder<Ignore, string>(config).Build();
            consumer.Subscribe(topic);
            var values = new List<string>();
            while (values.Count < count)
            {
                var result = consumer.Consume(cancellation.Token);
                // Partition-end events are not messages and do not count toward the total.
                if (!result.IsPartitionEOF)
                {
                    values.Add(result.Message.Value);
                }
            }
            // Close lets the consumer leave its group before disposal.
            consumer.Close();
            return values;
        }
    }
}

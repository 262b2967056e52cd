/*
 * Publishes two mail requests through a message bus configured from environment variables, then
 * reads the mail topic back and prints each message value until fifteen seconds pass. Environment
 * variable names use a double underscore where configuration keys use a colon. The consumer
 * manager builds its consumer from the bus's consumer config and polls on a thread-pool task. The
 * loop ends only when the token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Confluent.Kafka;
using Example;
using GalbeLor.ProcessGateway.Kafka.Constants;
using GalbeLor.ProcessGateway.Kafka.MessageBus;
using GalbeLor.ProcessGateway.Kafka.Model;
using GalbeLor.ProcessGateway.Kafka.Services;
using Microsoft.Extensions.Configuration;

var configuration = new ConfigurationBuilder().AddEnvironmentVariables().Build();
var messageBus = new TelvenorKafkaMessageBus(configuration);
await messageBus.ProduceAsync(TelvenorKafkaStandartTopics.Mail, new KafkaRequest { IsletmeId = 1, Event = "Welcome", Data = "ayse@example.com" });
await messageBus.ProduceAsync(TelvenorKafkaStandartTopics.Mail, new KafkaRequest { IsletmeId = 2, Event = "Invoice", Data = "mehmet@example.com" });

// Cancelling this token is the only way the consume loop ends, so without it ConsumeMessage would
// never complete.
using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(15));
await new MailConsumerManager(messageBus).ConsumeMessage(cancellation.Token);

namespace Example
{
    public class MailConsumerManager : ITelvenorKafkaConsumerManager
    {
        private readonly ITelvenorKafkaMessageBus messageBus;

        public MailConsumerManager(ITelvenorKafkaMessageBus messageBus)
        {
            this.messageBus = messageBus;
        }

        /// <summary>
        /// Task.Run moves the blocking Consume calls off the caller's thread.
        /// </summary>
        public Task ConsumeMessage(CancellationToken cancellationToken) => Task.Run(() =>
        {
            using var consumer = new ConsumerBuilder<Ignore, string>(messageBus.CreateConsumerConfig()).Build();
            consumer.Subscribe(TelvenorKafkaStandartTopics.Mail);
            try
            {
                while (true)
                {
                    // Consume blocks until a message or partition-end event arrives, or throws
                    // OperationCanceledException once the token is cancelled.
                    var result = consumer.Consume(cancellationToken);
                    // Partition-end results carry no message, so there is nothing to print.
                    if (!result.IsPartitionEOF)
                    {
                        Console.WriteLine(result.Message.Value);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Only the cancellation path reaches Close, which lets the consumer leave its
                // group before the using disposes it.
                consumer.Close();
            }
        });
    }
}

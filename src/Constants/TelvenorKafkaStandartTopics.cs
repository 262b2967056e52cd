/*
 * Default topic names; the setters let any caller reassign them at runtime for all users.
 */
namespace GalbeLor.ProcessGateway.Kafka.Constants
{
    public static class TelvenorKafkaStandartTopics
    {
        public static string Mail { get; set; } = "mail_topic";
        public static string PushNotification { get; set; } = "push_notification_topic_2";
    }
}

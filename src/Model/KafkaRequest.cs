/*
 * Envelope that ProduceAsync serialises as the message value. Data and Fields are typed object, so
 * their JSON shape follows whatever runtime object is assigned.
 */
using System;

namespace GalbeLor.ProcessGateway.Kafka.Model
{
    public class KafkaRequest
    {
        public long IsletmeId { get; set; }
        public long FirmaId { get; set; }
        public long SubeId { get; set; }
        public string Source { get; set; }
        public string Event { get; set; }
        public string Key { get; set; }
        public long SourceId { get; set; }
        public object Data { get; set; }
        public Guid? GroupGuid { get; set; }
        public DateTime? SourceDate { get; set; }
        public string DedicatedQueue { get; set; }
        public object Fields { get; set; }
    }
}

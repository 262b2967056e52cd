// Stands in for a Kafka broker: starts the mock cluster, runs the command given after it with
// KafkaConfiguration__Brokers set to the cluster's address, and exits with that command's code.
using System.Diagnostics;
using KafkaBroker;

using var broker = new MockKafkaBroker();
var start = new ProcessStartInfo(args[0]);
foreach (var arg in args[1..])
{
    start.ArgumentList.Add(arg);
}
start.Environment["KafkaConfiguration__Brokers"] = broker.BootstrapServers;
using var command = Process.Start(start);
command.WaitForExit();
return command.ExitCode;

// Stands in for the vehicle asset's namespace, which CranController names and uses nothing of.
namespace VehicleBehaviour
{
}

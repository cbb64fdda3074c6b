/*
 * Direction of a cashflow payment: incoming or outgoing.
 */
namespace Summary.ValtaTor.Workflows.Task.Cashflow.Create
{
    public enum PayType
    {
        Incoming,
        OutGoing
    }
}

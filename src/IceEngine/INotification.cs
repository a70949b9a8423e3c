/*
 * The read-only view of one notification: an integer name, an optional body and an optional
 * callback.
 */
namespace IceEngine.Interfaces
{
	public interface INotification
	{
		int Name { get; }
		object Body { get; }
		System.Action Action { get; }
	}
}

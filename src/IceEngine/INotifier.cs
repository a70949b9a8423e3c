/*
 * Anything that sends notifications by integer name.
 */
namespace IceEngine.Interfaces
{
	public interface INotifier
	{
		void SendNotification(int name, object body = null, System.Action action = null);
	}
}

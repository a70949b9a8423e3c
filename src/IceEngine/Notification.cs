/*
 * An immutable carrier that the Facade builds for each send, with its values set once in the
 * constructor.
 */
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
	public class Notification : INotification
	{
		public Notification(int name, object body = null, System.Action action = null)
		{
			Name = name;
			Body = body;
			Action = action;
		}

		public int Name { get; private set; }
		public object Body { get; private set; }
		public System.Action Action { get; private set; }
	}
}

/*
 * A base for receivers: subclasses list the names they want and handle them, and sending goes
 * through the single Facade.
 */
using System.Collections.Generic;
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
	public class Mediator
	{
		public string MediatorName
		{
			// The runtime class name, so registering a second instance of a class replaces the
			// first.
			get { return GetType().Name; }
		}

		public virtual void OnRegister()
		{
		}

		public virtual IList<int> ListNotificationInterests()
		{
			return new List<int>();
		}

		public virtual void HandleNotification(INotification notification)
		{
		}

		public void SendNotification(int name, object body = null, System.Action action = null)
		{
			Facade.Instance.SendNotification(name, body, action);
		}
	}
}

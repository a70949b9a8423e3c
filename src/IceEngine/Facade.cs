using System.Collections.Generic;
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
	/// <summary>
	/// One for the program: a plain class, so it outlives level loads.
	/// </summary>
	public class Facade : INotifier
	{
		private static Facade instance = null;

		//registered mediators in registration order, with their interests
		private List<Mediator> mediators = new List<Mediator>();
		private Dictionary<Mediator, IList<int>> interests = new Dictionary<Mediator, IList<int>>();

		public static Facade Instance
		{
			get
			{
				if (null == instance)
				{
					instance = new Facade();
				}
				return instance;
			}
		}

		public void RegisterMediator(Mediator mediator)
		{
			//a mediator of the same name is replaced
			RemoveMediator(mediator.MediatorName);
			mediators.Add(mediator);
			interests[mediator] = mediator.ListNotificationInterests();
			mediator.OnRegister();
		}

		public void RemoveMediator(string mediatorName)
		{
			Mediator mediator = mediators.Find(m => m.MediatorName == mediatorName);
			if (null != mediator)
			{
				mediators.Remove(mediator);
				interests.Remove(mediator);
			}
		}

		public void SendNotification(int name, object body = null, System.Action action = null)
		{
			INotification notification = new Notification(name, body, action);
			//deliver over a snapshot, skipping mediators removed meanwhile
			List<Mediator> receivers = mediators.FindAll(m => interests[m].Contains(name));
			foreach (Mediator mediator in receivers)
			{
				if (interests.ContainsKey(mediator))
				{
					mediator.HandleNotification(notification);
				}
			}
		}
	}
}

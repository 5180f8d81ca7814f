/*
 * Wraps multicast delegates in small event objects with Register, Unregister, UnregisterAll and
 * Invoke, in versions taking zero to five arguments. Each one starts with an empty delegate, and
 * UnregisterAll resets to one, so Invoke never calls a null delegate even when no handlers are
 * registered. Only the parameterless version reports whether anything listened.
 */
using System;

namespace Syvadex.Events
{
	public abstract class SyvadexEventSystem
	{
		
	}
	
	/// <summary>
	/// In addition to normal static events, Syvadex event implements the notion of whether or not the event was received.
	/// </summary>
	public class SyvadexEvent
	{
		#region [Fields]

		/// <summary>
		/// The empty starter delegate stays in the invocation list; Invoke relies on it being
		/// exactly one extra entry.
		/// </summary>
		private Action listeners = delegate { };
		#endregion


		#region [Interface Methods]

		/// <summary>
		/// Invoke the event.
		/// </summary>
		/// <returns>False if no one handled your event. True if something handled your event.</returns>
		public bool Invoke()
		{
			listeners();

			// The count is read after the handlers run, and the starter delegate counts as one.
			// With two handlers registered the list has 3 entries and this returns true; with none
			// it has 1 and returns false. A handler that unregisters itself during the call
			// changes the count used here.
			return listeners.GetInvocationList().Length > 1;
		}

		public void Register(Action _handler)
		{
			// Registering the same handler twice adds it twice, so it runs twice per Invoke.
			listeners += _handler;
		}

		public void Unregister(Action _handler)
		{
			// Removes one occurrence, the last one added; a handler that was never registered
			// leaves the list unchanged.
			listeners -= _handler;
		}

		public void UnregisterAll()
		{
			listeners = () => { };
		}

		#endregion
	}


	public class SyvadexEvent<T>
	{
		#region [Fields]

		private Action<T> listeners = delegate { };

		#endregion


		#region [Interface Methods]
		
		public void Invoke(T _param)
		{
			listeners(_param);
		}

		public void Register(Action<T> _handler)
		{
			listeners += _handler;
		}

		public void Unregister(Action<T> _handler)
		{
			listeners -= _handler;
		}

		public void UnregisterAll()
		{
			listeners = delegate { };
		}


		#endregion
	}

	
	public class SyvadexEvent<T1, T2>
	{
		private Action<T1, T2> listeners = delegate { };
		
		
		public void Invoke(T1 _param1, T2 _param2)
		{
			listeners(_param1, _param2);
		}

		public void Register(Action<T1, T2> _handler)
		{
			listeners += _handler;
		}

		public void Unregister(Action<T1, T2> _handler)
		{
			listeners -= _handler;
		}

		public void UnregisterAll()
		{
			listeners = delegate { };
		}
	}
	
	
	public class SyvadexEvent<T1, T2, T3>
	{
		private Action<T1, T2, T3> listeners = delegate { };
		
		
		public void Invoke(T1 _param1, T2 _param2, T3 _param3)
		{
			listeners(_param1, _param2, _param3);
		}

		public void Register(Action<T1, T2, T3> _handler)
		{
			listeners += _handler;
		}

		public void Unregister(Action<T1, T2, T3> _handler)
		{
			listeners -= _handler;
		}

		public void UnregisterAll()
		{
			listeners = delegate { };
		}
	}
	
	
	public class SyvadexEvent<T1, T2, T3, T4>
	{
		private Action<T1, T2, T3, T4> listeners = delegate { };
		
		
		public void Invoke(T1 _param1, T2 _param2, T3 _param3, T4 _param4)
		{
			listeners(_param1, _param2, _param3, _param4);
		}

		public void Register(Action<T1, T2, T3, T4> _handler)
		{
			listeners += _handler;
		}

		public void Unregister(Action<T1, T2, T3, T4> _handler)
		{
			listeners -= _handler;
		}

		public void UnregisterAll()
		{
			listeners = delegate { };
		}
	}
	
	
	public class SyvadexEvent<T1, T2, T3, T4, T5>
	{
		private Action<T1, T2, T3, T4, T5> listeners = delegate { };
		
		
		public void Invoke(T1 _param1, T2 _param2, T3 _param3, T4 _param4, T5 _param5)
		{
			listeners(_param1, _param2, _param3, _param4, _param5);
		}

		public void Register(Action<T1, T2, T3, T4, T5> _handler)
		{
			listeners += _handler;
		}

		public void Unregister(Action<T1, T2, T3, T4, T5> _handler)
		{
			listeners -= _handler;
		}

		public void UnregisterAll()
		{
			listeners = delegate { };
		}
	}
}

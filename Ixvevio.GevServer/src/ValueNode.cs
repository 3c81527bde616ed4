/*
 * Base for nodes that carry a value, linking native read and write notifications to the managed
 * Read and Written events. The constructor registers one native callback per event on the node's
 * handle and keeps the returned IDs, and Dispose passes those IDs back to unregister them. Each
 * callback ignores its private pointer and raises the matching event with one shared EventArgs
 * instance. Subclasses supply FromString to parse text into their value.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
	public abstract class ValueNode : Node, IValueNode
	{
		#region Events

		/// <summary>
		/// The IDs returned by registration are needed later to unregister. _read and _write hold
		/// the delegates passed to native code, so they stay referenced, and are not collected, for
		/// as long as this object lives.
		/// </summary>
		private IntPtr _readCallbackID;
		private EventDelegate _read;
		private IntPtr _writeCallbackID;
		private EventDelegate _write;
		private EventHandler _Read;
		private EventHandler _Written;

		private delegate void EventDelegate(IntPtr pPrivate);
		private enum EventID
		{
			Read = 0,
			Write = 1
		}

		[DllImport("CVGEVServer", EntryPoint = "GSNRegisterEvent")]
		private static extern int _GSNRegisterEvent(IntPtr node, EventID eventID, EventDelegate callback, IntPtr pPrivate, out IntPtr callbackID);
		[DllImport("CVGEVServer", EntryPoint = "GSNUnregisterEvent")]
		private static extern int _GSNUnregisterEvent(IntPtr node, EventID eventID, IntPtr callbackID);

		#endregion

		#region Class methods

		private static readonly EventArgs DEFAULTEVENTARGS = new EventArgs();

		public abstract void FromString(string value);

		protected ValueNode(IntPtr hNode) : base(hNode)
		{
			int res;

			_read = (pPrivate) => OnRead(DEFAULTEVENTARGS);
			_write = (pPrivate) => OnWritten(DEFAULTEVENTARGS);

			// Read is registered first. If Write then fails, Read is unregistered before throwing,
			// so no callback is left on a node whose constructor did not complete.
			res = _GSNRegisterEvent(Handle, EventID.Read, _read, IntPtr.Zero, out _readCallbackID);
			if (res < 0) throw GevServerException.FromLastError(res);
			res = _GSNRegisterEvent(Handle, EventID.Write, _write, IntPtr.Zero, out _writeCallbackID);
			if (res < 0)
			{
				_GSNUnregisterEvent(Handle, EventID.Read, _readCallbackID);
				throw GevServerException.FromLastError(res);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The Disposed guard means unregistering happens only once. It runs whether or not
			// disposing is true, and always before base.Dispose.
			if (!Disposed)
			{
				_GSNUnregisterEvent(Handle, EventID.Read, _readCallbackID);
				_GSNUnregisterEvent(Handle, EventID.Write, _writeCallbackID);
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Class properties

		public bool Streamable
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				long value;
				int res = _GSNGetInfoAsInteger(Handle, NodeInfo.Streamable, out value);
				if (res < 0) throw GevServerException.FromLastError(res);
				// The native side stores an integer, so any nonzero value, for example 5, reads as
				// true, while the setter writes only 1 or 0.
				return value != 0;
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				int res = _GSNSetInfoAsInteger(Handle, NodeInfo.Streamable, value ? 1 : 0);
				if (res < 0) throw GevServerException.FromLastError(res);
			}
		}

		#endregion

		#region Events

		public event EventHandler Read
		{
			add
			{
				System.EventHandler handler;
				System.EventHandler previous;
				System.EventHandler newHandler;
				handler = _Read;
				// Lock-free add: CompareExchange stores the combined delegate only if _Read still
				// equals previous. If another thread changed it meanwhile, the returned value
				// differs and the loop retries from that value.
				do
				{
					previous = handler;
					newHandler = (EventHandler)Delegate.Combine(previous, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _Read, newHandler, previous);
				} while (handler != previous);
			}
			remove
			{
				System.EventHandler handler;
				System.EventHandler previous;
				System.EventHandler newHandler;
				handler = _Read;
				// Same retry loop; removing the last handler leaves _Read null.
				do
				{
					previous = handler;
					newHandler = (EventHandler)Delegate.Remove(previous, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _Read, newHandler, previous);
				} while (handler != previous);
			}
		}

		protected virtual void OnRead(EventArgs e)
		{
			// The field is read once, so a concurrent remove cannot leave it null between the
			// check and the call.
			EventHandler handler = _Read;
			if (handler != null) handler(this, e);
		}

		public event EventHandler Written
		{
			add
			{
				System.EventHandler handler;
				System.EventHandler previous;
				System.EventHandler newHandler;
				handler = _Written;
				do
				{
					previous = handler;
					newHandler = (EventHandler)Delegate.Combine(previous, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _Written, newHandler, previous);
				} while (handler != previous);
			}
			remove
			{
				System.EventHandler handler;
				System.EventHandler previous;
				System.EventHandler newHandler;
				handler = _Written;
				do
				{
					previous = handler;
					newHandler = (EventHandler)Delegate.Remove(previous, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _Written, newHandler, previous);
				} while (handler != previous);
			}
		}

		protected virtual void OnWritten(EventArgs e)
		{
			// Single read of the field, as in OnRead.
			EventHandler handler = _Written;
			if (handler != null) handler(this, e);
		}

		#endregion

	}
}

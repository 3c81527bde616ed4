using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
	/// <summary>
	/// Command node; executing and polling use the native boolean get/set entry points.
	/// </summary>
	public class CommandNode : Node, ICommandNode
	{
		/// <summary>
		/// Create a command node with the given name. Each node name must be unique GenICam namespace.
		/// It is recommended to place the node in GevServer custom namespace. 
		/// </summary>
		/// <param name="nodeName">
		/// New node name
		/// </param>
		/// <param name="nameSpace">
		/// One of the enumeration GS_NAMESPACE
		/// </param>
		/// <returns>
		/// Handle to the created node or <see langword="null"/> on error
		/// </returns>
		[DllImport("CVGEVServer", EntryPoint = "CreateGSCommandNode", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
		private static extern IntPtr _CreateGSCommandNode([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace);

		internal CommandNode(IntPtr hNode) : base(hNode)
		{
			NodeType type;
			_GSNType(hNode, out type);
			// The message text says Boolean although this checks for a Command node.
			if (type != NodeType.Command) throw new InvalidCastException("Handle is not a Boolean node.");
		}


		/// <summary>
		/// Creates a new command node with specified name.
		/// By default it is created in the <see cref="Namespace.Custom"/> namespace.
		/// </summary>
		/// <param name="nodeName">Name of the node</param>
		public CommandNode(string nodeName) : this(_CreateGSCommandNode(nodeName, Namespace.Custom)) { }
		/// <summary>
		/// Creates a new command node with specified name in the specified namespace.
		/// </summary>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="nameSpace"><see cref="Ixvevio.GevServer.Namespace">Namespace</see> to create the node in</param>
		public CommandNode(string nodeName, Namespace nameSpace) : this(_CreateGSCommandNode(nodeName, nameSpace)) { }

		/// <summary>
		/// Read through the boolean getter; true or false comes from the native library.
		/// </summary>
		public bool IsDone
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				bool value;
				int res = BooleanNode._GSNGetAsBoolean(Handle, out value);
				if (res < 0) throw GevServerException.FromLastError(res);
				return value;
			}
		}

		public void Execute()
		{
			if (Disposed) throw new ObjectDisposedException("Node");
			// Executing is writing true through the boolean setter.
			int res = BooleanNode._GSNSetAsBoolean(Handle, true);
			if (res < 0) throw GevServerException.FromLastError(res);
		}

		public Int64 PollingTime
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				Int64 value;
				int res = _GSNGetInfoAsInteger(Handle, NodeInfo.PollingTime, out value);
				if (res < 0) throw GevServerException.FromLastError(res);
				return value;
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				int res = _GSNSetInfoAsInteger(Handle, NodeInfo.PollingTime, value);
				if (res < 0) throw GevServerException.FromLastError(res);
			}
		}
		/// <summary>
		/// Value written on execute, stored under OnValue: either a linked integer node or a
		/// literal.
		/// </summary>
		public Choice<IInteger, Int64> CommandValueConfig
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				IInteger node = _GetInfoAsNode<IInteger>(NodeInfo.OnValue);
				if (node != null) return new Choice<IInteger, Int64>(node);
				else
				{
					Int64 value;
					int res = _GSNGetInfoAsInteger(Handle, NodeInfo.OnValue, out value);
					if (res < 0) throw GevServerException.FromLastError(res);
					return value;
				}
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				// An empty Choice is rejected before any native call.
				if (!value.IsSet) throw new NullReferenceException("No configuration set.");
				if (value.IsFirst) _SetInfoAsNode(NodeInfo.OnValue, value.First as ValueNode);
				else
				{
					int res = _GSNSetInfoAsInteger(Handle, NodeInfo.OnValue, value);
					if (res < 0) throw GevServerException.FromLastError(res);
				}
			}
		}

		/// <summary>
		/// Target the command writes, either a linked integer node or a literal integer, stored
		/// under NodeInfo.Value.
		/// </summary>
		public Choice<IInteger, Int64> ValueConfig
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				IInteger node = _GetInfoAsNode<IInteger>(NodeInfo.Value);
				if (node != null) return new Choice<IInteger, Int64>(node);
				else
				{
					Int64 value;
					int res = _GSNGetInfoAsInteger(Handle, NodeInfo.Value, out value);
					if (res < 0) throw GevServerException.FromLastError(res);
					return value;
				}
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				if (!value.IsSet) throw new NullReferenceException("No configuration set.");
				// A non-ValueNode IInteger becomes null after the cast.
				if (value.IsFirst) _SetInfoAsNode(NodeInfo.Value, value.First as ValueNode);
				else
				{
					int res = _GSNSetInfoAsInteger(Handle, NodeInfo.Value, value);
					if (res < 0) throw GevServerException.FromLastError(res);
				}
			}
		}
	}
}

using System;
using System.Runtime.InteropServices;

namespace Ixvevio.GevServer
{
	public class BooleanNode : ValueNode, IBooleanNode
	{
		/// <summary>
		/// Read the current value from node (readDelegate will be called). 
		/// </summary>
		/// <param name="node">
		/// Handle of the node
		/// </param>
		/// <param name="value">
		/// The current value of the node
		/// </param>
		/// <returns>
		/// GS_NO_ERROR if value could be read
		/// </returns>
		[DllImport("CVGEVServer", EntryPoint = "GSNGetAsBoolean")]
		internal static extern int _GSNGetAsBoolean(IntPtr node, out bool value);
		/// <summary>
		/// Update the value of this node. (writeDelegate will be called.) 
		/// </summary>
		/// <param name="node">
		/// Handle of the node
		/// </param>
		/// <param name="value">
		/// The new value of the node
		/// </param>
		/// <returns>
		/// GS_NO_ERROR if value could be set
		/// </returns>
		[DllImport("CVGEVServer", EntryPoint = "GSNSetAsBoolean")]
		internal static extern int _GSNSetAsBoolean(IntPtr node, bool value);

		[DllImport("CVGEVServer", EntryPoint = "CreateGSBooleanNode", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
		private static extern IntPtr _CreateGSBooleanNode([MarshalAs(UnmanagedType.LPStr)] string nodeName, Namespace nameSpace);

		/// <summary>
		/// Wraps an existing handle; throws if the native node type is not Boolean. The type-query
		/// result code is not checked.
		/// </summary>
		internal BooleanNode(IntPtr hNode) : base(hNode)
		{
			NodeType type;
			_GSNType(hNode, out type);
			if (type != NodeType.Boolean) throw new InvalidCastException("Handle is not a Boolean node.");

		}


		/// <summary>
		/// Creates a new Boolean node with specified name.
		/// By default it is created in the <see cref="Namespace.Custom"/> namespace.
		/// </summary>
		/// <param name="nodeName">Name of the node</param>
		public BooleanNode(string nodeName) : this(_CreateGSBooleanNode(nodeName, Namespace.Custom)) { }
		/// <summary>
		/// Creates a new Boolean node with specified name in the specified namespace.
		/// </summary>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="nameSpace"><see cref="Ixvevio.GevServer.Namespace">Namespace</see> to create the node in</param>
		public BooleanNode(string nodeName, Namespace nameSpace) : this(_CreateGSBooleanNode(nodeName, nameSpace)) { }

		/// <summary>
		/// Accepts only what bool.Parse accepts ("True"/"False", case-insensitive, surrounding
		/// whitespace allowed); other text throws FormatException.
		/// </summary>
		public override void FromString(string value)
		{
			Value = bool.Parse(value);
		}

		public override string ToString()
		{
			return Value.ToString();
		}


		/// <summary>
		/// Defines the integer value that is associated with the bit for the
		/// boolean value TRUE.
		/// </summary>
		public Int64 OnValue
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				Int64 value;
				int res = _GSNGetInfoAsInteger(Handle, NodeInfo.OnValue, out value);
				if (res < 0) throw GevServerException.FromLastError(res);
				return value;
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				int res = _GSNSetInfoAsInteger(Handle, NodeInfo.OnValue, value);
				if (res < 0) throw GevServerException.FromLastError(res);
			}
		}
		/// <summary>
		/// Defines the integer value that is associated with the bit for the
		/// boolean value FALSE.
		/// </summary>
		public Int64 OffValue
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				Int64 value;
				int res = _GSNGetInfoAsInteger(Handle, NodeInfo.OffValue, out value);
				if (res < 0) throw GevServerException.FromLastError(res);
				return value;
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				int res = _GSNSetInfoAsInteger(Handle, NodeInfo.OffValue, value);
				if (res < 0) throw GevServerException.FromLastError(res);
			}
		}

		public bool Value
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				bool value;
				int res = _GSNGetAsBoolean(Handle, out value);
				if (res < 0) throw GevServerException.FromLastError(res);
				return value;
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				int res = _GSNSetAsBoolean(Handle, value);
				if (res < 0) throw GevServerException.FromLastError(res);
			}
		}

		/// <summary>
		/// Either a linked integer node or a literal integer; a linked node takes precedence when
		/// reading.
		/// </summary>
		public Choice<IInteger, Int64> ValueConfig
		{
			get
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				IInteger node = _GetInfoAsNode<IInteger>(NodeInfo.Value);
				if (node != null) return new Choice<IInteger, Int64>(node);
				// With no linked node, the stored literal is returned.
				Int64 value;
				int res = _GSNGetInfoAsInteger(Handle, NodeInfo.Value, out value);
				if (res < 0) throw GevServerException.FromLastError(res);
				return value;
			}
			set
			{
				if (Disposed) throw new ObjectDisposedException("Node");
				// An empty Choice is rejected before any native call.
				if (!value.IsSet) throw new NullReferenceException("No configuration set.");
				// The cast yields null for an IInteger that is not a ValueNode.
				if (value.IsFirst) _SetInfoAsNode(NodeInfo.Value, value.First as ValueNode);
				else
				{
					// Implicit conversion to Int64 yields the literal.
					int res = _GSNSetInfoAsInteger(Handle, NodeInfo.Value, value);
					if (res < 0) throw GevServerException.FromLastError(res);
				}
			}
		}
	}
}

using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// Generic NodeList manipulator
    /// </summary>
    /// <seealso cref="Ixvevio.GevServer.NodeList"/>
    internal static class NodeListPInvoke
    {
        #region Pinvoke calls

        /// <summary>
        /// Adds the <see cref="IntPtr" /> toAdd to the <paramref name="node" /> <c>NodeList</c>.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="toAdd">The toAdd.</param>
        /// <returns></returns>
        [DllImport("CVGEVServer", EntryPoint = "GSNAddNode")]
        internal static extern int _GSNAddNode(IntPtr node, NodeList cmd, IntPtr toAdd);

        /// <summary>
        /// Removes the <see cref="IntPtr" /> toRemove from the <paramref name="node" /> <c>NodeList</c>.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="toRemove">The toRemove.</param>
        /// <returns></returns>
        [DllImport("CVGEVServer", EntryPoint = "GSNRemoveNode")]
        internal static extern int _GSNRemoveNode(IntPtr node, NodeList cmd, IntPtr toRemove);

        /// <summary>
        /// Gets the element of the <c>Children</c> <c>NodeList</c> with the specified child name.
        /// </summary>
        /// <param name="node">The handle of the node where the child should be looked for</param>
        /// <param name="cmd">Specifies which child to look for</param>
        /// <param name="childName">Name of the specific child.</param>
        /// <param name="childNode">OUT-Parameter of the Handle of the child searched for.</param>
        /// <returns>See documentation of <c>GenApi_GetNodeChildren</c> for more information</returns>
        [DllImport("CVGEVServer", EntryPoint = "GSNGetNode", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        internal static extern int _GSNGetNode(IntPtr node, NodeList cmd, [MarshalAs(UnmanagedType.LPStr)] string childName, ref IntPtr childNode);

        /// <summary>
        /// Gets the count of children.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="nodeCount">OUT-Parameter of the number of the nodes.</param>
        /// <returns>See documentation of <c>GenApi_GetNodeChildren</c> for more information</returns>
        [DllImport("CVGEVServer", EntryPoint = "GSNListCount")]
        internal static extern int _GSNListCount(IntPtr node, NodeList cmd, out IntPtr nodeCount);

        /// <summary>
        /// Gets the item at with the specified position.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="index">The index.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="size">The size.</param>
        /// <returns></returns>
        [DllImport("CVGEVServer", EntryPoint = "GSNList")]
        private static extern int _GSNList(IntPtr node, NodeList cmd, IntPtr index, IntPtr buffer, ref IntPtr size);

        /// <summary>
        /// Gets the item at the specified position.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="index">The index.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="size">The size.</param>
        /// <returns></returns>
        [DllImport("CVGEVServer", EntryPoint = "GSNList", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        private static extern int _GSNList(IntPtr node, NodeList cmd, IntPtr index, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer, ref IntPtr size);

        /// <summary>
        /// Keyed variant of _GSNAddNode. The key string is marshalled as ANSI and throws on
        /// characters it cannot map.
        /// </summary>
        [DllImport("CVGEVServer", EntryPoint = "GSNAddNodeEx", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        internal static extern int _GSNAddNodeEx(IntPtr node, NodeList cmd, [MarshalAs(UnmanagedType.LPStr)] string key, IntPtr toAdd);

        /// <summary>
        /// Removes an entry by its key rather than by node handle.
        /// </summary>
        [DllImport("CVGEVServer", EntryPoint = "GSNRemoveNodeEx", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        internal static extern int _GSNRemoveNodeEx(IntPtr node, NodeList cmd, [MarshalAs(UnmanagedType.LPStr)] string key);

        /// <summary>
        /// Raw overload used for the size query. Null buffers make the native side report the
        /// required lengths.
        /// </summary>
        [DllImport("CVGEVServer", EntryPoint = "GSNListEx")]
        private static extern int _GSNListEx(IntPtr node, NodeList cmd, IntPtr index, IntPtr nameBuffer, ref IntPtr nameSize, IntPtr keyBuffer, ref IntPtr keySize);

        /// <summary>
        /// Buffer overload used for the second call, once each StringBuilder has the capacity
        /// reported by the first call.
        /// </summary>
        [DllImport("CVGEVServer", EntryPoint = "GSNListEx", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true)]
        private static extern int _GSNListEx(IntPtr node, NodeList cmd, IntPtr index, [MarshalAs(UnmanagedType.LPStr)] StringBuilder nameBuffer, ref IntPtr nameSize, [MarshalAs(UnmanagedType.LPStr)] StringBuilder keyBuffer, ref IntPtr keySize);
 
        /// <summary>
        /// Gets the name of the item at the specified position.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="cmd">The CMD.</param>
        /// <param name="index">The index.</param>
        /// <param name="name">Returns the name of the node found at index. Returns <see cref="String.Empty"/> if node cannot be found.</param>
        /// <returns>The return value of the DllImports's return value <c>_GSNList</c>.</returns>
        internal static int _GSNList(IntPtr node, NodeList cmd, IntPtr index, out String name)
        {
            // Calls the function twice: first with a null buffer to get the length, then with a
            // buffer of that capacity.
            IntPtr length = IntPtr.Zero;

            int status = _GSNList(node, cmd, index, IntPtr.Zero, ref length);
            // A failed query or a zero length yields an empty name. A zero length returns the
            // status without a second call.
            if (status < 0 || length.ToInt32() == 0)
            {
                name = String.Empty;
                return status;
            }

            // The capacity is taken from length as reported by the native side. Whether it
            // includes the terminator is decided there.
            StringBuilder sb = new StringBuilder(length.ToInt32());
            // The index is the same one used for the size query, so the list must not change
            // between the two calls or the name may not fit.
            status = _GSNList(node, cmd, index, sb, ref length);
            if (status >= 0)
                name = sb.ToString();
            else
                name = String.Empty;

            return status;
        }

        /// <summary>
        /// Keyed variant of _GSNList. It returns both the name and the key of the entry at index,
        /// using the same two-call size protocol.
        /// </summary>
        internal static int _GSNListEx(IntPtr node, NodeList cmd, IntPtr index, out string name, out string key)
        {
            IntPtr nameSize = IntPtr.Zero;
            IntPtr keySize = IntPtr.Zero;

            int status = _GSNListEx(node, cmd, index, IntPtr.Zero, ref nameSize, IntPtr.Zero, ref keySize);
            // If either length is zero, both outputs are empty, so an entry with a name but an
            // empty key returns no name.
            if (status < 0 || nameSize.ToInt32() == 0 || keySize.ToInt32()==0)
            {
                name = String.Empty;
                key = String.Empty;
                return status;
            }

            StringBuilder nameBuffer = new StringBuilder(nameSize.ToInt32());
            StringBuilder keyBuffer = new StringBuilder(keySize.ToInt32());
            // Both buffers are filled in a single call. On failure both outputs are set to empty
            // together.
            status = _GSNListEx(node, cmd, index, nameBuffer, ref nameSize, keyBuffer, ref keySize);
            if (status >= 0)
            {
                name = nameBuffer.ToString();
                key = keyBuffer.ToString();
            }
            else
            {
                name = String.Empty;
                key = String.Empty;
            }

            return status;
        }

        #endregion
    }
}

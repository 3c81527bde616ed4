/*
 * Stores nodes of type _NODE in a name-keyed dictionary and exposes them through
 * IDictionary<string,_NODE>, while derived classes supply adding and removing through the abstract
 * Add and Remove. Lookups, key and value views, counting and enumeration read the protected Nodes
 * dictionary directly. The indexer setter, Clear and the KeyValuePair overloads all route through
 * the abstract Add and Remove, so a subclass decides how an entry reaches that dictionary.
 * Get(key) is virtual, and both the typed Get<NodeType> and the indexer getter go through it. Two
 * nested enumerators walk a dictionary of weak references and throw when a referenced node is no
 * longer alive.
 */
using Ixvevio.GevServer;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ixvevio.GevServer
{
        /// <summary>
        /// Collection wrapper for GenICam nodes accessed by name.
        /// </summary>
        public abstract class NodeDictionaryBase<_NODE> : IDictionary<string, _NODE>, IDisposable where _NODE : INode
        {
            /// <summary>
            /// Single insertion path: the indexer setter and Add(KeyValuePair) forward here, so the
            /// derived class is responsible for putting entries into Nodes.
            /// </summary>
            public abstract void Add(string key, _NODE value);
            /// <summary>
            /// Counterpart of Add; Clear and Remove(KeyValuePair) forward here one key at a time.
            /// </summary>
            public abstract bool Remove(string key);

            /// <summary>
            /// Gets a node by name.
            /// </summary>
            /// <param name="key">Name of the node.</param>
            /// <returns>Reference to the node.</returns>
            /// <exception cref="System.Collections.Generic.KeyNotFoundException">The given key does not exist.</exception>
            public virtual _NODE Get(string key)
            {
                // Plain dictionary indexing, so an unknown name raises KeyNotFoundException
                // instead of returning a default node.
                return Nodes[key];
            }

            /// <summary>
            /// Gets a node by name.
            /// </summary>
            /// <typeparam name="NodeType">Node type to cast to.</typeparam>
            /// <param name="key">Name of the node.</param>
            /// <returns>A casted reference to the node.</returns>
            /// <exception cref="System.Collections.Generic.KeyNotFoundException">The given key does not exist.</exception>
            public NodeType Get<NodeType>(string key) where NodeType : INode
            {
                // The cast passes through INode so any NodeType implementing INode can be
                // requested regardless of _NODE; a node of another concrete type raises
                // InvalidCastException.
                return (NodeType)(INode)Get(key);
            }
           
            /// <summary>
            /// Dictionary to store the nodes.
            /// </summary>
            private System.Collections.Generic.Dictionary<string, _NODE> _nodes = new System.Collections.Generic.Dictionary<string, _NODE>();

            /// <summary>
            /// Derived classes fill and read the store through this property, since the backing
            /// field is private.
            /// </summary>
            protected System.Collections.Generic.Dictionary<string, _NODE> Nodes
            {
                get { return _nodes; }
            }

            protected NodeDictionaryBase()
            {
            }

            #region IDisposable members
            ~NodeDictionaryBase()
            {
                // The finalizer passes false, so the dictionary is not touched from the finalizer
                // thread.
                Dispose(false);
            }
            public void Dispose()
            {
                Dispose(true);
                // Finalization is suppressed once explicit cleanup has run, as the finalizer would
                // have nothing left to do.
                GC.SuppressFinalize(this);
            }

            private bool _disposed = false;
            public bool Disposed
            {
                get { return _disposed; }
                private set { _disposed = value; }
            }

            protected virtual void Dispose(bool disposing)
            {
                // The Disposed flag makes repeated Dispose calls do nothing after the first.
                if (!Disposed)
                {

                    // Only explicit disposal drops the entries; the stored nodes are released from
                    // the dictionary, not disposed by this class.
                    if (disposing)
                        //release all nodes
                        _nodes.Clear();

                    Disposed = true;
                }
            }
            #endregion

            #region IDictionary<string,_NODE> implementation
 
            public bool ContainsKey(string key)
			{
				return Nodes.ContainsKey(key);
            }

       
            public System.Collections.Generic.ICollection<string> Keys
            {
                get
                {
                    return Nodes.Keys;
                }
            }

            public bool TryGetValue(string key, out _NODE value)
            {
                return Nodes.TryGetValue(key, out value);
            }

            public System.Collections.Generic.ICollection<_NODE> Values
            {
                get
                {
                    return Nodes.Values;
                }
            }

            public _NODE this[string key]
            {
                get
                {
                    return Get(key);
                }
                // Assignment goes through the abstract Add, so what happens for an existing key
                // depends on the subclass rather than on dictionary replacement.
                set
                {
                    Add(key, value);
                }
            }
            
            #endregion

            #region ICollection<KeyValuePair<string,_NODE>> implementation

            public void Add(System.Collections.Generic.KeyValuePair<string, _NODE> item)
            {
                Add(item.Key, item.Value);
            }

            public void Clear()
            {
                foreach (string key in Keys)
                    Remove(key);
            }

            public bool Contains(System.Collections.Generic.KeyValuePair<string, _NODE> item)
            {
                // A pair counts as contained only when its key equals the node's Name and that key
                // is present; the stored node itself is not compared, so any node with the
                // matching name yields true. A null Value raises NullReferenceException here.
                if (item.Key != item.Value.Name)
                    return false;
                else
                    return ContainsKey(item.Key);
            }

            public void CopyTo(System.Collections.Generic.KeyValuePair<string, _NODE>[] array, int arrayIndex)
            {
                throw new NotSupportedException("The operation is not supported.");
            }

            public int Count
            {
                get { return Nodes.Count; }
            }

            public bool IsReadOnly
            {
                // Always reports writable, whatever the disposal state.
                get { return false; }
            }

            public bool Remove(System.Collections.Generic.KeyValuePair<string, _NODE> item)
            {
                // Unlike Contains, a key and Name mismatch is rejected with ArgumentException
                // rather than answered with false.
                if (item.Key != item.Value.Name)
                    throw new ArgumentException("Key and Value.Name must be equal.", "item");

                return Remove(item.Key);
            }

            #endregion

            #region IEnumerable<KeyValuePair<string,_NODE>> implementation

            public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, _NODE>> GetEnumerator()
            {
                // Returns the underlying dictionary's enumerator, so the usual Dictionary rule
                // applies: changing Nodes during enumeration invalidates it.
                return Nodes.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return Nodes.GetEnumerator();
            }
            #endregion

 
            /// <summary>
            /// Non-generic enumerator over name-to-WeakReference pairs that yields
            /// KeyValuePair&lt;string, Node&gt;, resolving each weak reference only when Current is
            /// read.
            /// </summary>
            private class Enumerator : System.Collections.IEnumerator
            {
                System.Collections.IEnumerator _enumerator;

                public Enumerator(System.Collections.Generic.Dictionary<string, WeakReference> dict)
                {
                    _enumerator = ((System.Collections.IEnumerator)dict.GetEnumerator());
                }

                #region IEnumerator Members

                public object Current
                {
                    get
                    {
                        System.Collections.Generic.KeyValuePair<string, WeakReference> pair = (System.Collections.Generic.KeyValuePair<string, WeakReference>)_enumerator.Current;

                        // A node that is no longer alive raises ObjectDisposedException instead of
                        // yielding a pair with a null node.
                        if (!pair.Value.IsAlive)
                            throw new ObjectDisposedException("Node");

                        // The as-cast yields a null value when the target is alive but is not a
                        // Node.
                        return new System.Collections.Generic.KeyValuePair<string, Node>(pair.Key, pair.Value.Target as Node);
                    }
                }

                public bool MoveNext()
                {
                    return _enumerator.MoveNext();
                }

                public void Reset()
                {
                    _enumerator.Reset();
                }

                #endregion
            }

            /// <summary>
            /// Generic counterpart yielding KeyValuePair&lt;string,_NODE&gt;; both of its Current
            /// implementations resolve the weak reference in the same way.
            /// </summary>
            private class TypedEnumerator : System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, _NODE>>
            {
                System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, WeakReference>> _enumerator;

                public TypedEnumerator(System.Collections.Generic.Dictionary<string, WeakReference> dict)
                {
                    _enumerator = dict.GetEnumerator();
                }

                #region IEnumerator<KeyValuePair<string,_NODE>> Members

                System.Collections.Generic.KeyValuePair<string, _NODE> System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, _NODE>>.Current
                {
                    get
                    {
                        System.Collections.Generic.KeyValuePair<string, WeakReference> pair = _enumerator.Current;

                        if (!pair.Value.IsAlive)
                            throw new ObjectDisposedException("Node");

                        // A direct cast, so a live target that is not a _NODE raises
                        // InvalidCastException.
                        return new System.Collections.Generic.KeyValuePair<string, _NODE>(pair.Key, (_NODE)pair.Value.Target);
                    }
                }

                #endregion

                #region IEnumerator Members

                object System.Collections.IEnumerator.Current
                {
                    get
                    {
                        System.Collections.Generic.KeyValuePair<string, WeakReference> pair = _enumerator.Current;

                        if (!pair.Value.IsAlive)
                            throw new ObjectDisposedException("Node");

                        return new System.Collections.Generic.KeyValuePair<string, _NODE>(pair.Key, (_NODE)pair.Value.Target);
                    }
                }

                public bool MoveNext()
                {
                    return _enumerator.MoveNext();
                }

                public void Reset()
                {
                    _enumerator.Reset();
                }
                #endregion
                #region IDisposable Members
                public void Dispose()
                {
                    // Disposing releases only the wrapped dictionary enumerator.
                    _enumerator.Dispose();
                }
                #endregion
            }
	}

}

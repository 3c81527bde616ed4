/*
 * Wraps a native image server from the CVGEVServer library in a disposable .NET object that serves
 * images over IPv4. The constructors create the native server, hook five native callbacks to
 * protected On methods that raise the public events, and build a node dictionary linked back to
 * this instance. Image and AcquisitionMode may only be changed while stopped; Start binds the
 * server to a local IPv4 address and Stop ends it, and "running" is judged by LocalEndpoint being
 * non-null. Native calls return an int status, and a negative one becomes a GevServerException.
 * SendImage works only in manual mode after the remote side has started acquisition, which the
 * AcquisitionStart and AcquisitionStop callbacks track.
 */
using static Ixvevio.Image;
using System;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace Ixvevio.GevServer
{
    /// <summary>
    /// Owns one native server handle: Dispose or the finalizer releases it, and it is zero from
    /// then on.
    /// </summary>
    public class GevServer
        : IDisposable
    {
        /// <summary>
        /// Start(IPEndPoint) uses this value when the endpoint's port is 0.
        /// </summary>
        public const int GVCPPORT = 3956;

        #region Native methods
        /// <summary>
        /// Library name shared by every import below except ReleaseObject, which comes from CVCImg.
        /// </summary>
        internal const string DLL = "CVGEVServer";

        // defined in iCVCImg.dll
        [DllImport ("CVCImg", EntryPoint="ReleaseObject")]
        internal static extern int _ReleaseObject (ref IntPtr obj);

        // defined in here
        [DllImport (DLL, EntryPoint="GSGetLastErrorString")]
        internal extern static int _GSGetLastErrorString (IntPtr buffer, ref IntPtr size);
        /// <summary>
        /// Same entry point as above, but with an ANSI StringBuilder buffer. It pairs with the
        /// raw-pointer overload the way the two _GSGetInfoAsString overloads do: a zero pointer
        /// asks for the size, and a second call fills a buffer of that size.
        /// </summary>
        [DllImport (DLL, EntryPoint="GSGetLastErrorString", CharSet=CharSet.Ansi, ThrowOnUnmappableChar=true)]
        internal extern static int _GSGetLastErrorString ([MarshalAs (UnmanagedType.LPStr)] StringBuilder buffer, ref IntPtr size);


        /// <summary>
        /// Returns a handle to a list of network interfaces. _ILCount and the per-index accessors
        /// below read it, and _ReleaseObject frees it.
        /// </summary>
        [DllImport (DLL, EntryPoint="CreateInterfaceList")]
        private extern static IntPtr _CreateInterfaceList ();
        [DllImport (DLL, EntryPoint="ILCount")]
        private extern static IntPtr _ILCount (IntPtr list);
        [DllImport (DLL, EntryPoint="ILIPv4Address")]
        private extern static int _ILIPv4Address (IntPtr list, IntPtr index, out int ipV4);
        [DllImport (DLL, EntryPoint="ILIPv4SubnetMask")]
        private extern static int _ILIPv4SubnetMask (IntPtr list, IntPtr index, out int subnetMask);
        /// <summary>
        /// Fills a caller-allocated array with exactly 6 bytes.
        /// </summary>
        [DllImport (DLL, EntryPoint="ILMACAddress")]
        private extern static int _ILMACAddress (IntPtr list, IntPtr index, [MarshalAs (UnmanagedType.LPArray, SizeConst=6)] Byte[] macAddress);


        /// <summary>
        /// The plain export uses the library's default driver; the Ex export takes an explicit
        /// driver type.
        /// </summary>
        [DllImport (DLL, EntryPoint="CreateGevServer")]
        private extern static IntPtr _CreateGevServer ();
        [DllImport (DLL, EntryPoint="CreateGevServerEx")]
        private extern static IntPtr _CreateGevServer (GevServer.Type driverType);

        [DllImport (DLL, EntryPoint="GSDriverTypePresent")]
        private extern static bool _GSDriverTypePresent (GevServer.Type driverType);
        [DllImport (DLL, EntryPoint="GSDriverType")]
        private extern static int _GSDriverType (IntPtr server, out GevServer.Type driverType);
        [DllImport (DLL, EntryPoint="GSStartIPv4")]
        private extern static int _GSStartIPv4 (IntPtr server, int ipV4);
        /// <summary>
        /// Port-taking variant, used only by Start(IPEndPoint).
        /// </summary>
        [DllImport (DLL, EntryPoint="GSStartIPv4Ex")]
        private extern static int _GSStartIPv4 (IntPtr server, int ipV4, UInt16 port);
        [DllImport (DLL, EntryPoint="GSStop")]
        private extern static int _GSStop (IntPtr server);
        [DllImport (DLL, EntryPoint="GSSetImage")]
        private extern static int _GSSetImage (IntPtr server, IntPtr hImage);
        [DllImport (DLL, EntryPoint="GSGetImage")]
        private extern static int _GSGetImage (IntPtr server, out IntPtr hImage);
        [DllImport (DLL, EntryPoint="GSSetAcquisitionMode")]
        private extern static int _GSSetAcquisitionMode (IntPtr server, AcquisitionMode mode);
        [DllImport (DLL, EntryPoint="GSGetAcquisitionMode")]
        private extern static int _GSGetAcquisitionMode (IntPtr server, out AcquisitionMode mode);
        [DllImport (DLL, EntryPoint="GSGetInfoAsInteger")]
        private extern static int _GSGetInfoAsInteger (IntPtr server, GevServer.Info cmd, out Int64 info);
        [DllImport (DLL, EntryPoint="GSSetInfoAsInteger")]
        private extern static int _GSSetInfoAsInteger (IntPtr server, GevServer.Info cmd, Int64 info);
        /// <summary>
        /// Raw-pointer overload: passing IntPtr.Zero as the buffer returns only the required size
        /// through size.
        /// </summary>
        [DllImport (DLL, EntryPoint="GSGetInfoAsString")]
        private extern static int _GSGetInfoAsString (IntPtr server, GevServer.Info cmd, IntPtr buffer, ref IntPtr size);
        [DllImport (DLL, EntryPoint="GSGetInfoAsString", CharSet=CharSet.Ansi, ThrowOnUnmappableChar=true)]
        private extern static int _GSGetInfoAsString (IntPtr server, GevServer.Info cmd, [MarshalAs (UnmanagedType.LPStr)] StringBuilder buffer, ref IntPtr size);
        [DllImport (DLL, EntryPoint="GSSetInfoAsString", CharSet=CharSet.Ansi, ThrowOnUnmappableChar=true)]
        private extern static int _GSSetInfoAsString (IntPtr server, GevServer.Info cmd, [MarshalAs (UnmanagedType.LPStr)] string info);
        [DllImport (DLL, EntryPoint="GSGetLocalIPv4")]
        private extern static int _GSGetLocalIPv4 (IntPtr server, out Int32 ipV4, out UInt16 port);
        [DllImport (DLL, EntryPoint="GSGetRemoteIPv4")]
        private extern static int _GSGetRemoteIPv4 (IntPtr server, out Int32 ipV4, out UInt16 port);
        [DllImport (DLL, EntryPoint="GSSendCurrentImage")]
        private extern static int _GSSendCurrentImage (IntPtr server);
        [DllImport (DLL, EntryPoint="GSSendImage")]
        private extern static int _GSSendImage (IntPtr server, IntPtr hImage);
        /// <summary>
        /// Signature of the native callbacks. pPrivate gets back the pointer given at registration,
        /// which is IntPtr.Zero in RegisterNativeEvents.
        /// </summary>
        private delegate void EventDelegate (IntPtr pPrivate);
        [DllImport (DLL, EntryPoint="GSRegisterEvent")]
        private extern static int _GSRegisterEvent (IntPtr server, EventID id, EventDelegate callback, IntPtr pPrivate, out IntPtr callbackID);
        [DllImport (DLL, EntryPoint="GSUnregisterEvent")]
        private extern static int _GSUnregisterEvent (IntPtr server, EventID id, IntPtr callbackID);
        #endregion


        #region Private Members
        // member variables
        private IntPtr _hServer;
        /// <summary>
        /// Not read from native code. OnAcquisitionStart and OnAcquisitionStop set it, and
        /// SendImage reads it.
        /// </summary>
        private Boolean _acqEnabled = false;

        // event handlers
        private EventDelegate _acqStart;
        /// <summary>
        /// These delegate fields, with _acqStart above, keep the callbacks handed to native code
        /// referenced for the object's lifetime. A delegate that was only passed as an argument
        /// could be garbage-collected while native code still calls through its function pointer.
        /// </summary>
        private EventDelegate _acqStop;
        private EventDelegate _connected;
        private EventDelegate _disconnected;
        private EventDelegate _newImage;
        /// <summary>
        /// Set once by the constructors and disposed before the native handle in Dispose(true).
        /// </summary>
        private ServerNodeDictionary _nodes;

        /// <summary>
        /// Reads a string info value in two native calls. The first call, with a zero buffer,
        /// returns the needed size; the second fills a StringBuilder of that capacity. For example,
        /// a returned size of 12 gives a 12-character builder. A negative status from either call
        /// throws here rather than returning.
        /// </summary>
        private static int _GSGetInfoAsString (IntPtr server, GevServer.Info cmd, out String info)
        {
            // determine size of buffer
            IntPtr size = IntPtr.Zero;
            int r = GevServer._GSGetInfoAsString (server, cmd, IntPtr.Zero, ref size);
            if (r < 0)
                throw GevServerException.FromLastError (r);
            // A size of 0 skips the second call and yields String.Empty.
            if (size.ToInt32 () == 0)
            {
                info = String.Empty;
                return r;
            }

            // allocate buffer and read value
            StringBuilder s = new StringBuilder (size.ToInt32 ());
            r = GevServer._GSGetInfoAsString (server, cmd, s, ref size);
            if (r < 0)
                throw GevServerException.FromLastError (r);
            info = s.ToString ();
            return r;
        }
        #endregion


        #region static members
        /// <summary>
        /// Lists the host's interfaces as seen by the native library, each with IPv4 address,
        /// subnet mask and MAC. The native list is released whether the loop finishes or throws.
        /// </summary>
        public static LogicalInterface[] GetInterfaceList ()
        {
            IntPtr hList = _CreateInterfaceList ();
            if (hList == IntPtr.Zero)
            {
                // Creation returned no status, so a fixed code is passed to build the exception.
                throw GevServerException.FromLastError (unchecked((int)0x80000005));
            } 
            try
            {
                // The count arrives as IntPtr and is narrowed to Int32. Zero or a negative value
                // gives an empty array.
                Int32 size = (Int32)_ILCount (hList);
                if (size <= 0)
                    return new LogicalInterface[0];

                LogicalInterface[] intfs = new LogicalInterface[size];
                for (int i = 0; i < size; i++)
                {
                    Int32 ipAddress, subnetMask;
                    IntPtr pos = new IntPtr (i);
                    int hr = _ILIPv4Address (hList, pos, out ipAddress);
                    if (hr < 0)
                        throw GevServerException.FromLastError (hr);
                    hr = _ILIPv4SubnetMask (hList, pos, out subnetMask);
                    if (hr < 0)
                        throw GevServerException.FromLastError (hr);
                    Byte[] macAddress = new Byte[6];
                    hr = _ILMACAddress (hList, pos, macAddress);
                    if (hr < 0)
                        throw GevServerException.FromLastError (hr);

                    // Using int & uint widens the value to long and clears the sign-extended upper
                    // bits. For example, an address whose first octet is 192 has its high bit set,
                    // so the int is negative; without the mask the long would be negative, and the
                    // IPAddress(long) constructor rejects that. NetworkToHostOrder reverses the
                    // bytes on little-endian hosts, and Start applies HostToNetworkOrder to go the
                    // other way.
                    IPAddress addr = new IPAddress ((IPAddress.NetworkToHostOrder (ipAddress) & 0xffffffff));
                    IPAddress mask = new IPAddress ((IPAddress.NetworkToHostOrder (subnetMask) & 0xffffffff));
                    PhysicalAddress mac = new PhysicalAddress (macAddress);
                    intfs[i] = new LogicalInterface (addr, mask, mac);
                }

                return intfs;
            }
            finally
            {
                // Runs even when an accessor throws midway, so a partly read list is still
                // released.
                if (hList != IntPtr.Zero)
                    _ReleaseObject (ref hList);
            }
        }
        #endregion


        #region Properites
        /// <summary>
        /// Exposes the raw native handle. A zero value is what Disposed tests.
        /// </summary>
        public IntPtr Handle
        {
            get { return _hServer; }
            private set { _hServer = value; }
        }
        #endregion


        #region Constructor / Destructor
        /// <summary>
        /// The handle must exist before the callbacks are registered and the nodes are built,
        /// because both pass it to native code. If registration throws, the constructor fails after
        /// the native server was created.
        /// </summary>
        public GevServer ()
        {
            this.Handle = _CreateGevServer ();
            if (this.Handle == IntPtr.Zero)
            {
                throw GevServerException.FromLastError (unchecked((int)0x80000005));
            } 
            RegisterNativeEvents ();
            this.Nodes = new ServerNodeDictionary (this);
            foreach (Node node in this.Nodes.Values)
                node.Server = this; // link this server's nodes to the _native_ GEV server
        }

        /// <summary>
        /// Same sequence as the parameterless constructor, but creates the native server for the
        /// given driver type.
        /// </summary>
        public GevServer (GevServer.Type type)
        {
            this.Handle = _CreateGevServer (type);
            if (this.Handle == IntPtr.Zero)
            {
                throw GevServerException.FromLastError (unchecked((int)0x80000005));
            }
            RegisterNativeEvents ();
            this.Nodes = new ServerNodeDictionary (this);
            foreach (Node node in this.Nodes.Values)
                node.Server = this; // link this server's nodes to the _native_ GEV server
        }

        /// <summary>
        /// Each lambda ignores its pointer argument and forwards the shared empty EventArgs to an
        /// overridable On method. Any negative status aborts the remaining registrations.
        /// </summary>
        private void RegisterNativeEvents ()
        {
            _acqStart = p => OnAcquisitionStart (DEFAULTEVENTARGS);
            _acqStop = p => OnAcquisitionStop (DEFAULTEVENTARGS);
            _connected = p => OnRemoteEndpointConnected (DEFAULTEVENTARGS);
            _disconnected = p => OnRemoteEndpointDisconnected (DEFAULTEVENTARGS);
            _newImage = p => OnNewImage (DEFAULTEVENTARGS);

            IntPtr cbID;
            int hr = _GSRegisterEvent (this.Handle, EventID.AcquisitionStart, _acqStart, IntPtr.Zero, out cbID);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
            hr = _GSRegisterEvent (this.Handle, EventID.AcquisitionStop, _acqStop, IntPtr.Zero, out cbID);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
            hr = _GSRegisterEvent (this.Handle, EventID.Connected, _connected, IntPtr.Zero, out cbID);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
            hr = _GSRegisterEvent (this.Handle, EventID.Disconnected, _disconnected, IntPtr.Zero, out cbID);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
            hr = _GSRegisterEvent (this.Handle, EventID.ImageSnapped, _newImage, IntPtr.Zero, out cbID);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
        }

        /// <summary>
        /// Skips disposing Nodes, since other managed objects may already be finalized, but still
        /// releases the native handle.
        /// </summary>
        ~GevServer ()
        {
            Dispose (false);
        }

        public void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// True only when _hServer is zero. Dispose passes the field by reference to ReleaseObject,
        /// so this turns true only if that call clears it.
        /// </summary>
        public Boolean Disposed
        {
            get { return this._hServer == IntPtr.Zero; }
        }

        /// <summary>
        /// Nodes are disposed before the handle is released because they are linked to this server.
        /// The second Disposed check lets the finalizer path release the handle without touching
        /// Nodes.
        /// </summary>
        protected virtual void Dispose (Boolean disposing)
        {
            if (disposing && !this.Disposed)
            {
                this.Nodes.Dispose ();
            }

            if (!this.Disposed)
            {
                _ReleaseObject (ref this._hServer);
            }
        }
        #endregion


        #region Public Functions
        /// <summary>
        /// Static check that needs no server instance; it can be used to pick the type for the
        /// GevServer(Type) constructor.
        /// </summary>
        public static Boolean IsDriverTypePresent (GevServer.Type type)
        {
            return _GSDriverTypePresent (type);
        }
        #endregion


        #region Public Properites
        /// <summary>
        /// Reports the driver the native server was created with.
        /// </summary>
        public GevServer.Type DriverType
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                GevServer.Type result;
                int hr = _GSDriverType (this.Handle, out result);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                return result;
            }
        }

        /// <summary>
        /// Returns null when the native side reports a zero address or a zero port. Start, Stop,
        /// and the Image and AcquisitionMode setters use a non-null result as "server is running".
        /// For example, a bound address with port 0 still counts as stopped.
        /// </summary>
        public IPEndPoint LocalEndpoint
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                Int32 ipAddress;
                UInt16 port;
                int hr = _GSGetLocalIPv4 (this.Handle, out ipAddress, out port);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                if (ipAddress == 0 || port == 0)
                    return null;
                return new IPEndPoint (new IPAddress ((IPAddress.NetworkToHostOrder (ipAddress) & 0xffffffff)), port);
            }
        }

        /// <summary>
        /// Same zero-to-null rule as LocalEndpoint, applied to the connected peer.
        /// </summary>
        public IPEndPoint RemoteEndpoint
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                Int32 ipAddress;
                UInt16 port;
                int hr = _GSGetRemoteIPv4 (this.Handle, out ipAddress, out port);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                if (ipAddress == 0 || port == 0)
                    return null;
                return new IPEndPoint (new IPAddress ((IPAddress.NetworkToHostOrder (ipAddress) & 0xffffffff)), port);
            }
        }

        /// <summary>
        /// The getter wraps the native image handle as IMG. The setter is refused while running,
        /// and it hands the native side value.ToIntPtr().
        /// </summary>
        public IMG Image
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                IntPtr hImage;
                int hr = _GSGetImage (this.Handle, out hImage);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                return (IMG)hImage;
            }
            set
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");
                if (this.LocalEndpoint != null)
                    throw new InvalidOperationException ("GEV Server must not be running to change the image object");
                int hr = _GSSetImage (this.Handle, value.ToIntPtr ());
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
            }
        }

        /// <summary>
        /// Reflects only the last acquisition callback, not a native query. The protected setter
        /// lets subclasses that override the On methods keep it in step.
        /// </summary>
        public Boolean AcquisitionEnabled
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");
                return this._acqEnabled;
            }
            protected set { this._acqEnabled = value; }
        }

        /// <summary>
        /// Each get is a native call; SendImage reads it on every send. Changing it requires the
        /// server to be stopped.
        /// </summary>
        public AcquisitionMode AcquisitionMode
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                AcquisitionMode result;
                int hr = _GSGetAcquisitionMode (this.Handle, out result);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                return result;
            }
            set
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");
                if (this.LocalEndpoint != null)
                    throw new InvalidOperationException ("GEV Server must not be running to change acquisition mode");
                int hr = _GSSetAcquisitionMode (this.Handle, value);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
            }
        }

        /// <summary>
        /// Reads three separate integer infos and narrows each Int64 to Int16 without an overflow
        /// check, so 70000 would become 4464. The setter writes major, minor and subminor in that
        /// order; if a later write fails, the earlier ones stay applied.
        /// </summary>
        public GenICamVersion XMLVersion
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                Int64 major, minor, subminor;
                int hr = _GSGetInfoAsInteger (this.Handle, Info.XMLVersionMajor, out major);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                hr = _GSGetInfoAsInteger (this.Handle, Info.XMLVersionMinor, out minor);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                hr = _GSGetInfoAsInteger (this.Handle, Info.XMLVersionSubMinor, out subminor);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                return new GenICamVersion ((Int16)major, (Int16)minor, (Int16)subminor);
            }
            set
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                int hr = _GSSetInfoAsInteger (this.Handle, Info.XMLVersionMajor, value.Major);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                hr = _GSSetInfoAsInteger (this.Handle, Info.XMLVersionMinor, value.Minor);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                hr = _GSSetInfoAsInteger (this.Handle, Info.XMLVersionSubMinor, value.SubMinor);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
            }
        }

        /// <summary>
        /// Goes through the two-call string helper, so an empty native value comes back as
        /// String.Empty rather than null.
        /// </summary>
        public String UserVersion
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                String result;
                int hr = _GSGetInfoAsString (this.Handle, Info.ServerUserVersion, out result);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
                return result;
            }
            set
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                int hr = _GSSetInfoAsString (this.Handle, Info.ServerUserVersion, value);
                if (hr < 0)
                    throw GevServerException.FromLastError (hr);
            }
        }

        /// <summary>
        /// Throws once disposed, like the other members. The private setter is used only by the
        /// constructors, after the handle exists.
        /// </summary>
        public ServerNodeDictionary Nodes
        {
            get
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                return this._nodes;
            }
            private set
            {
                if (this.Disposed)
                    throw new ObjectDisposedException ("GevServer");

                this._nodes = value;
            }
        }
        #endregion


        #region Public Functions
        /// <summary>
        /// The native port is not given here. address.Address is narrowed to Int32, which keeps the
        /// 4 IPv4 bytes, then swapped with HostToNetworkOrder before the call. Non-IPv4 addresses
        /// are rejected first.
        /// </summary>
        public void Start (IPAddress address)
        {
            if (this.Disposed)
                throw new ObjectDisposedException ("GevServer");
            if (this.LocalEndpoint != null)
                throw new InvalidOperationException ("GEV Server must not be running to be started");
            if (address.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException ("IP address must be an IPv4 address", "address");

            int hr = _GSStartIPv4 (this.Handle, IPAddress.HostToNetworkOrder ((Int32)address.Address));
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
        }

        /// <summary>
        /// Unlike Start(IPAddress), this passes an explicit port. Port 0 is replaced with GVCPPORT
        /// instead of being left to the native side.
        /// </summary>
        public void Start (IPEndPoint localEndpoint)
        {
            if (this.Disposed)
                throw new ObjectDisposedException ("GevServer");
            if (this.LocalEndpoint != null)
                throw new InvalidOperationException ("GEV Server must not be running to be started");
            if (localEndpoint.Address.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException ("IP address must be an IPv4 address", "localEndpoint");

            // IPEndPoint already limits Port to 0..65535, so the cast to UInt16 cannot lose bits.
            // the GenICam bootstrap document has a fixed port of 3956, use IANA registered port for GEVCP if endpoint is specifing any port
            int hr = _GSStartIPv4 (this.Handle, IPAddress.HostToNetworkOrder ((Int32)localEndpoint.Address.Address), (UInt16)(localEndpoint.Port == 0 ? GVCPPORT : localEndpoint.Port));
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
        }

        /// <summary>
        /// Calling it when the server is not running is a silent no-op rather than an error.
        /// </summary>
        public void Stop ()
        {
            if (this.Disposed)
                throw new ObjectDisposedException ("GevServer");
            if (this.LocalEndpoint == null)
                return;

            int hr = _GSStop (this.Handle);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
        }

        /// <summary>
        /// Sends whatever image the native server currently holds, as set through Image. Both
        /// checks are evaluated on every call, and the AcquisitionMode check is a native query.
        /// </summary>
        public void SendImage ()
        {
            if (this.Disposed)
                throw new ObjectDisposedException ("GevServer");

            if (this.AcquisitionMode != Ixvevio.GevServer.AcquisitionMode.Manual)
                throw new InvalidOperationException ("SendImage can only be called when AcquisitionMode.Manual is used");

            if (!this.AcquisitionEnabled)
                throw new InvalidOperationException ("SendImage can only be called when the remote endpoint started the acquisition");

            int hr = _GSSendCurrentImage (this.Handle);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
        }

        /// <summary>
        /// Same preconditions as SendImage(). The IMG is passed where the import expects an IntPtr,
        /// relying on IMG's conversion to IntPtr.
        /// </summary>
        public void SendImage (IMG image)
        {
            if (this.Disposed)
                throw new ObjectDisposedException ("GevServer");

            if (this.AcquisitionMode != Ixvevio.GevServer.AcquisitionMode.Manual)
                throw new InvalidOperationException ("SendImage can only be called when AcquisitionMode.Manual is used");

            if (!this.AcquisitionEnabled)
                throw new InvalidOperationException ("SendImage can only be called when the remote endpoint started the acquisition");

            int hr = _GSSendImage (this.Handle, image);
            if (hr < 0)
                throw GevServerException.FromLastError (hr);
        }
        #endregion


        #region Events
        /// <summary>
        /// These values are passed as-is to _GSRegisterEvent to select which native event a
        /// callback is bound to.
        /// </summary>
        private enum EventID
        {
            Connected = 0,
            Disconnected = 1,
            AcquisitionStart = 2,
            AcquisitionStop = 3,
            ImageSnapped = 4
        }

        public event EventHandler AcquisitionStart;
        /// <summary>
        /// Sets the flag before raising the event, so handlers can already call SendImage.
        /// </summary>
        protected virtual void OnAcquisitionStart (EventArgs e)
        {
            this.AcquisitionEnabled = true;
            if (AcquisitionStart != null)
                AcquisitionStart (this, e);
        }

        public event EventHandler AcquisitionStop;
        /// <summary>
        /// Clears the flag first, so SendImage fails from inside AcquisitionStop handlers.
        /// </summary>
        protected virtual void OnAcquisitionStop (EventArgs e)
        {
            this.AcquisitionEnabled = false;
            if (AcquisitionStop != null)
                AcquisitionStop (this, e);
        }

        public event EventHandler RemoteEndpointConnected;
        /// <summary>
        /// Invoked through the _connected delegate from native code, with the shared empty
        /// EventArgs.
        /// </summary>
        protected virtual void OnRemoteEndpointConnected (EventArgs e)
        {
            if (RemoteEndpointConnected != null)
                RemoteEndpointConnected (this, e);
        }

        public event EventHandler RemoteEndpointDisconnected;
        /// <summary>
        /// Invoked through the _disconnected delegate, with the same shared args.
        /// </summary>
        protected virtual void OnRemoteEndpointDisconnected (EventArgs e)
        {
            if (RemoteEndpointDisconnected != null)
                RemoteEndpointDisconnected (this, e);
        }

        public event EventHandler NewImage;
        /// <summary>
        /// Bound to the native ImageSnapped event through _newImage.
        /// </summary>
        protected virtual void OnNewImage (EventArgs e)
        {
            if (NewImage != null)
                NewImage (this, e);
        }
        #endregion


        #region Static Members
        /// <summary>
        /// One shared instance serves all five events, since they carry no data.
        /// </summary>
        private static readonly EventArgs DEFAULTEVENTARGS = new EventArgs ();

        /// <summary>
        /// Selectors for the native get and set info calls. The first three are integers used by
        /// XMLVersion, and ServerUserVersion is a string used by UserVersion.
        /// </summary>
        private enum Info
        {
            XMLVersionMajor = 0,
            XMLVersionMinor = 1,
            XMLVersionSubMinor = 2,
            ServerUserVersion = 3
        }

        /// <summary>
        /// Driver choice passed to the GevServer(Type) constructor and IsDriverTypePresent, and
        /// reported back by DriverType.
        /// </summary>
        public enum Type
        {
            Socket = 0,
            Filter = 1
        }
        #endregion
    }
}

namespace Evtetix.Ixvevio.Barcode
{
    using Configuration;
    using Runtime.InteropServices;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Evtetix.Ixvevio.Runtime;

    /// <summary>
    /// Holds all necessary configuration information of the barcode reader.
    /// </summary>
    public class ReaderConfig :
        INativeHandle,
        IDisposable,
        IDictionary<Symbology, Configuration.Base>
    {
        /// <summary>
        /// Maximum number of reader configurations.
        /// </summary>
        private const int MaxNumConfigs = 1000;

        /// <summary>
        /// Stipulates maximum supported image width or height.
        /// </summary>
        private const int MaxImageWidthAndHeight = 32000;

        /// <summary>
        /// The handle containing the native reader configuration that is passed around to the
        /// barcode reader execution and teaching functions.
        /// </summary>
        private Evtetix.Ixvevio.Runtime.InteropServices.SafeBarcodeReaderConfigHandle _handle;

        /// <summary>
        /// If <see cref="_handle"/> is valid, getting this property hands out the native handle that tags it.
        /// </summary>
        [Browsable( false )]
        public IntPtr Handle
        {
            get { return _handle.NativeHandle; }
        }

        /// <summary>
        /// Tests if the native handle has already been disposed.
        /// </summary>
        [Category( "Behavior" )]
        [Description( "Tests if the native handle has already been disposed." )]
        public bool IsDisposed
        {
            get
            {
                // Reports the state of the native handle rather than a separate flag.
                return _handle.IsInvalid;
            }
        }

        /// <summary>
        /// Notifies dependent code that object is disposing.
        /// </summary>
        public event NativeHandleEventDelegate ObjectDisposing;

        /// <summary>
        /// If <paramref name="disposing"/> is true, then both disposable and managed resources are cleaned up.
        /// Otherwise only unmanaged resources are reclaimed.
        /// </summary>
        /// <param name="disposing">Whether both managed and unmanaged resources or only unmanaged resources should be cleaned up.</param>
        protected virtual void Dispose( bool disposing )
        {
            // Only the explicit Dispose path releases _handle. From the finalizer, _handle is a
            // managed object that may already have been finalized, so it is left alone.
            if ( disposing )
            {
                if ( _handle != null )
                    _handle.Dispose();
            }
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~ReaderConfig()
        {
            Dispose( false );
        }

        /// <summary>
        /// Disposes of all resources.
        /// </summary>
        public void Dispose()
        {
            // The event is raised before the handle is released, so handlers can still use Handle.
            // Handler exceptions are swallowed so that disposal always goes ahead.
            try
            {
                if ( ObjectDisposing != null )
                    ObjectDisposing( this );
            }
            catch
            {
            }
            // A second call to Dispose raises ObjectDisposing again and disposes _handle again.
            Dispose( true );
            // After explicit disposal the finalizer has nothing left to do.
            GC.SuppressFinalize( this );
        }

        // backing field
        private string _fileName = string.Empty;

        // maps all valid symbologies to instances of configurations and is available
        // after calling BuildCurrentDictionary below.
        private readonly Dictionary<Symbology, Configuration.Base> _configs = new Dictionary<Symbology, Configuration.Base>();

        /// <summary>
        /// Contains a dictionary mapping each <see cref="Symbology"/> to a Type
        /// that points to the decoding instructions tied to that symbology.
        /// </summary>
        // Symbology.None maps to null, as it has no configuration.
        private static readonly Dictionary<Symbology, Type> ConfigurationMapping = new Dictionary<Symbology, Type>
        {
            {Symbology.None, null},
            {Symbology.Code128, typeof (Configuration.Code128)},
            {Symbology.Codabar, typeof (Configuration.Codabar)},
            {Symbology.Ean13, typeof (Configuration.Ean13)},
            {Symbology.Ean8, typeof (Configuration.Ean8)},
            {Symbology.UpcA, typeof (Configuration.UpcA)},
            {Symbology.UpcE, typeof (Configuration.UpcE)},
            {Symbology.Pdf417, typeof (Configuration.Pdf417)},
            {Symbology.DataMatrix, typeof (Configuration.DataMatrix)},
            {Symbology.PharmaCode2D, typeof (Configuration.DataMatrix)},
            {Symbology.Code39, typeof (Configuration.Code39)},
            {Symbology.Code93, typeof (Configuration.Code93)},
            {Symbology.Discrete2of5, typeof (Configuration.Discrete2Of5)},
            {Symbology.Interleaved2of5, typeof (Configuration.Interleaved2Of5)},
            {Symbology.Code32, typeof (Configuration.Code32)},
            {Symbology.PharmaCode, typeof (Configuration.PharmaCode)},
            {Symbology.SonyCode, typeof (Configuration.SonyCode)},
            {Symbology.RSS, typeof (Configuration.RSS)},
            {Symbology.FourStateKix, typeof (Configuration.FourStateKix)},
            {Symbology.Postnet, typeof (Configuration.Postnet)},
            {Symbology.Planet, typeof (Configuration.Planet)},
            {Symbology.QR, typeof (Configuration.QR)},
            {Symbology.FourStateRoyalMail, typeof (Configuration.FourStateRoyalMail)},
            {Symbology.FourStateAustralian, typeof (Configuration.FourStateAustralian)},
            {Symbology.FourStateUsps, typeof (Configuration.FourStateUsps)},
            {Symbology.MicroPdf417, typeof (Configuration.MicroPdf417)},
            {Symbology.MsiPlessey,typeof (Configuration.MsiPlessey)},
            {Symbology.Code11, typeof (Configuration.Code11)},
            {Symbology.BarcodeGrading, typeof (Configuration.BarcodeGrading)},
            {Symbology.DataMatrixGrading, typeof (Configuration.DataMatrixGrading)},
            {Symbology.QRGrading, typeof (Configuration.QRGrading)},
        };

        /// <summary>
        /// Constructor of class <see cref="ReaderConfig"/>.
        /// </summary>
        /// <param name="initMode">Initialization of <see cref="ReaderConfig"/> with all known or only standard symbologies.</param>
        /// <remarks>
        /// <para>
        /// Instantiation initializes members as follows:
        /// </para>
        /// <list type="ul">
        /// <item>
        /// <description>
        /// <see cref="ReadoutMode"/> is set to <see cref="Readout.Omnidirectional"/>.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// <see cref="CheckCodePosition"/> is set to <b>true</b>.
        /// </description>
        /// </item>
        /// </list>
        /// </remarks>
        public ReaderConfig( ReaderInitialization initMode )
        {
            // The native configuration must exist before BuildCurrentDictionary reads from it and
            // before the defaults below, which write straight into it.
            AllocateConfig( initMode );
            BuildCurrentDictionary();

            // set defaults
            ReadoutMode = Readout.Omnidirectional;
            // CheckCodePosition is stored in the native handle, whereas ReadoutMode is only a
            // managed property handed to each read or teach call.
            CheckCodePosition = true;
        }

        /// <summary>
        /// Constructor of class <see cref="ReaderConfig"/>.
        /// </summary>
        /// <param name="fileName">The name of the file from which the configuration information is to be read.</param>
        public ReaderConfig( string fileName )
            : this( ReaderInitialization.ReadAll )
        {
            // expand file name that may potentially contain common Windows environment variables
            // such as %UserProfile% and others.
            fileName = Environment.ExpandEnvironmentVariables( fileName );

            // By this point the chained constructor has already created the handle, dictionary and
            // defaults, and the dictionary is rebuilt after loading. ReadoutMode is not taken from
            // the file and stays Omnidirectional.
            try
            {
                // Checked up front so that a missing file gives FileNotFoundException with the
                // expanded path rather than a native error code.
                if ( false == File.Exists( fileName ) )
                    throw new FileNotFoundException( string.Format( Properties.Messages.FileNotFound, "Barcode Reader", fileName ), fileName );

                short result = BarcodeLib.LoadConfiguration( Handle, fileName );
                if ( result < 0 )
                    throw ErrorHandling.ExceptionFromBarcodeError( (ErrorHandling.NativeError)result );
                // _fileName is set only after a successful load.
                _fileName = fileName;
            }
            catch ( Exception )
            {
                // clean up handle, because otherwise
                // the contract of constructors would
                // be broken - throwing an exception
                // means the class is not instantiated
                // but _handle may have been left in
                // a stale state
                if ( _handle != null )
                    _handle.Dispose();
                // Rethrows with the original stack trace, so the instance is never returned.
                throw;
            }

            // build current dictionary
            BuildCurrentDictionary();
        }

        /// <summary>
        /// Rebuilds _configs from the native handle. Every mapped configuration type is created
        /// through its public parameterless constructor and kept only when ReadFromNativeConfig
        /// returns true, so each type in ConfigurationMapping needs such a constructor.
        /// </summary>
        private void BuildCurrentDictionary()
        {
            // Cleared first because the file constructor calls this a second time.
            _configs.Clear();

            foreach ( var item in ConfigurationMapping )
            {
                if ( item.Value == null || item.Key == Symbology.PharmaCode2D )
                    continue; // constant Symbology.None maps to 'null'; PharmaCode2D is kept as DataMatrix

                Configuration.Base configInstance;
                if ( ( configInstance = item.Value.GetConstructor( Type.EmptyTypes ).Invoke( Type.EmptyTypes ) as Configuration.Base ) != null )
                    if ( configInstance.ReadFromNativeConfig( _handle ) )
                        _configs.Add( item.Key, configInstance );
            }
        }

        /// <summary>
        /// Gets or sets how barcode is read in the image.
        /// </summary>
        public Readout ReadoutMode { get; set; }

        /// <summary>
        /// Gets or sets the distance from one reading line to the next horizontal line in the barcode.
        /// </summary>
        /// <remarks>
        /// The distance between reader stripes in pixels must be less or equal than the size of the barcode.
        /// </remarks>
        public short ReadoutStripeDistance
        {
            // The native side stores angle count, stripe count and stripe distance together; each
            // getter reads all three and returns one of them.
            get
            {
                short angle, count;
                short dist;

                BarcodeLib.GetReadout( Handle, out angle, out count, out dist );

                return dist;
            }

            set
            {
                // Each setter reads the other two values back through their getters and writes all
                // three, so setting one value keeps the others unchanged.
                BarcodeLib.SetReadout( Handle, OmniDirectionalReadoutAngleCount, OmniDirectionalReadoutStripeCount, value );
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of attempted barcode reading horizontal lines.
        /// </summary>
        /// <remarks>
        /// The number of reader stripes must be positive.
        /// </remarks>
        public short OmniDirectionalReadoutStripeCount
        {
            get
            {
                short angle, count;
                short dist;

                BarcodeLib.GetReadout( Handle, out angle, out count, out dist );

                return count;
            }

            set
            {
                // Angle count and stripe distance are written back as they currently are.
                BarcodeLib.SetReadout( Handle, OmniDirectionalReadoutAngleCount, value, ReadoutStripeDistance );
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of angles to use for reading barcodes.
        /// </summary>
        /// <remarks>
        /// The number of angles should be positive.
        /// </remarks>
        public short OmniDirectionalReadoutAngleCount
        {
            get
            {
                short angle, count;
                short dist;

                BarcodeLib.GetReadout( Handle, out angle, out count, out dist );

                return angle;
            }

            set
            {
                // Stripe count and stripe distance are written back as they currently are.
                BarcodeLib.SetReadout( Handle, value, OmniDirectionalReadoutStripeCount, ReadoutStripeDistance );
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the barcode reader checks the position of the code.
        /// </summary>
        /// <remarks>
        /// Normally the code position should be checked to prevent potentially faulty code segments
        /// from being read as correct. However, should existing code be read incorrectly then try to disable this flag.
        /// </remarks>
        public bool CheckCodePosition
        {
            get
            {
                bool checkPosition;
                BarcodeLib.GetCodePositionCheck( Handle, out checkPosition );
                return checkPosition;
            }
            set
            {
                BarcodeLib.SetCodePositionCheck( Handle, value );
            }
        }

        /// <summary>
        /// Gets or sets the maximum amount of time to spent trying to read a barcode of interest.
        /// </summary>
        public TimeSpan TimeLimit
        {
            get
            {
                short timeout = 0;
                BarcodeLib.GetTimeLimit( Handle, out timeout );
                // The native time limit is whole milliseconds held in a short, so 1500 comes back
                // as 00:00:01.500.
                return TimeSpan.FromMilliseconds( timeout );
            }

            set
            {
                // MaxTimeLimit is short.MaxValue milliseconds (32767), so the rounded value always
                // fits the short cast. Math.Round rounds midpoints to even, so 1234.5 ms becomes
                // 1234.
                if ( value.TotalMilliseconds < 0 || value > MaxTimeLimit )
                    throw new ArgumentOutOfRangeException( "TimeLimit", string.Format( Properties.Messages.ValueOutOfRange, "0 ms", "TimeLimit", string.Format( "{0} ms", MaxTimeLimit.TotalMilliseconds ) ) );
                else
                    BarcodeLib.SetTimeLimit( Handle, (short)Math.Round( value.TotalMilliseconds ) );
            }
        }

        /// <summary>
        /// Name of the file from which this reader configuration was loaded
        /// or to which this reader configuration was last saved.
        /// </summary>
        [Category( "Barcode" )]
        [Description( "Name of the file from which this reader configuration was loaded or to which this reader configuration was last saved." )]
        public string FileName
        {
            get
            {
                // Empty until a successful load or save.
                if ( IsDisposed )
                    throw new ObjectDisposedException( typeof( ReaderConfig ).Name );
                return _fileName;
            }
        }

        /// <summary>
        /// Gets all symbologies currently available for reading.
        /// </summary>
        [Browsable( false )]
        public ICollection<Symbology> Keys
        {
            // This is a live view of _configs, so later Add or Remove calls show up in a
            // collection already obtained.
            get { return _configs.Keys; }
        }

        /// <summary>
        /// Returns all configurations currently active for reading.
        /// </summary>
        [Browsable( false )]
        public ICollection<Configuration.Base> Values
        {
            get { return _configs.Values; }
        }

        /// <summary>
        /// Gets the number of active symbology configurations ready for read activity.
        /// </summary>
        public int Count
        {
            get { return _configs.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only; always returns true.
        /// </summary>
        [Browsable( false )]
        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Writes every configuration with the enable flag set to true. Reader calls this before
        /// each read or teach, which is when property changes on stored configuration objects reach
        /// the native side.
        /// </summary>
        internal void ApplyActiveConfigs()
        {
            foreach ( var item in _configs )
                item.Value.WriteToNativeConfig( _handle, true );
        }

        /// <summary>
        /// Saves the barcode reader configuration information into a user-specified file.
        /// </summary>
        /// <param name="fileName">The name of the file where the configuration information is to be stored.</param>
        /// <exception cref="ArgumentNullException">The first parameter was <b>null</b>.</exception>
        /// <exception cref="ObjectDisposedException">Object this member function was called on was already disposed of
        /// or finalized.</exception>
        public void Save( string fileName )
        {
            // Disposal is checked before the argument.
            if ( IsDisposed )
                throw new ObjectDisposedException( typeof( ReaderConfig ).Name );

            if ( ( fileName == null ) )
                throw new ArgumentNullException( "fileName" );

            // On native failure, _fileName keeps its previous value.
            if ( BarcodeLib.SaveConfiguration( Handle, fileName ) < 0 )
            {
                // remove a partially written file before reporting the failure.
                if ( File.Exists( fileName ) )
                    File.Delete( fileName );

                throw new IOException( string.Format( Properties.Messages.SaveFailure, "Barcode Reader", fileName ) );
            }
            else
                _fileName = fileName;
        }

        /// <summary>
        /// Tests a generic class constraint and if true retrieves the instance matching the Symbology to
        /// the configuration class passed.
        /// </summary>
        /// <typeparam name="TConfig">Generic type constraint. Must be a type belonging to namespace <see cref="Evtetix.Ixvevio.Barcode.Configuration"/>.</typeparam>
        /// <returns>An instance of type <see cref="Base"/> or <b>null</b> if the passed generic class constraints is not
        /// tied to any known barcode reading symbology.</returns>
        public TConfig Configuration<TConfig>()
            where TConfig : Base
        {
            // A type outside ConfigurationMapping gives Symbology.None, which is never a key, so
            // the lookup below fails and null is returned. The same null comes back for a mapped
            // type that is not currently in the set.
            Symbology sym = ReverseLookup( typeof( TConfig ) );

            try
            {
                // The cast cannot fail because Add stores only configurations whose type equals
                // the mapped type exactly.
                return (TConfig)_configs[sym];
            }
            catch ( Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// If <paramref name="sym"/> is <see cref="Symbology.None"/>, the call has no effect. Otherwise:
        /// If <paramref name="config"/> is <b>null</b>, the <paramref name="sym"/> will be removed from
        /// the configuration set.
        /// If <paramref name="sym"/> already exists as a key in the configuration set, then the object
        /// this key refers to is replaced by the new instance.
        /// Otherwise a new key is added to the configuration set.
        /// </summary>
        /// <param name="sym">The symbology to use as a lookup key.</param>
        /// <param name="config">The configuration instance of the matching <see cref="Symbology"/> or null.</param>
        /// <remarks>
        /// This method does not check if multiple configurations are consistent
        /// to each other.
        /// </remarks>
        public void Add( Symbology sym, Configuration.Base config )
        {
            // ignore calls to Add for Symbology.None
            if ( sym == Symbology.None )
                return;

            // The type must match the mapping exactly, so a subclass of the mapped type is
            // rejected.
            if ( config != null && ConfigurationMapping[sym] != config.GetType() )
                throw new InvalidOperationException( string.Format( Properties.Messages.InvalidCombination , config.GetType().Name, sym.ToString() ) );

            // PharmaCode2D is kept under the DataMatrix key, so the two cannot be present at once
            // and later lookups must use DataMatrix.
            if ( sym == Symbology.PharmaCode2D )
                sym = Symbology.DataMatrix;

            if ( config == null )
                Remove( sym );
            else
            {
                // Replaces any existing entry and writes it to the native handle at once, enabled.
                _configs[sym] = config;
                config.WriteToNativeConfig( _handle, true );
            }
        }

        /// <summary>
        /// Adds a new symbology that should be considered for reading with its standard settings.
        /// </summary>
        /// <param name="sym">The symbology.</param>
        public void Add( Symbology sym )
        {
            // Unlike Add(sym, config), which replaces an existing entry, this overload refuses a
            // symbology that is already present.
            if ( Keys.Contains( sym ) )
                throw new InvalidOperationException( string.Format( Properties.Messages.KeyAlreadyExists, sym.ToString() ) );

            // The new configuration comes from the mapped type's public parameterless constructor,
            // so it carries that type's default settings. Symbology.None has no type and is
            // ignored, as in Add(sym, config).
            object config = ConfigurationMapping[sym]?.GetConstructor( Type.EmptyTypes ).Invoke( null );
            Add( sym, config as Configuration.Base );
        }

        /// <summary>
        /// Type-safe overload of <see cref="Add(Symbology,Configuration.Base)"/>.
        /// </summary>
        /// <typeparam name="TConfig">Generic <see cref="Configuration"/> type constraint.</typeparam>
        /// <param name="config">The <see cref="Configuration"/> type instance.</param>
        public void Add<TConfig>( TConfig config )
            where TConfig : Configuration.Base
        {
            // An unmapped TConfig resolves to Symbology.None, so the call is ignored without
            // error.
            Symbology sym = ReverseLookup( typeof( TConfig ) );
            Add( sym, config );
        }

        /// <summary>
        /// Upper bound accepted by <see cref="TimeLimit"/>.
        /// </summary>
        public static readonly TimeSpan MaxTimeLimit = TimeSpan.FromMilliseconds( short.MaxValue );

        /// <summary>
        /// Removes the specified symbology from the <see cref="ReaderConfig"/>.
        /// </summary>
        /// <param name="sym">The symbology.</param>
        /// <returns>True if a configuration for <paramref name="sym"/> was found and removed, otherwise false.</returns>
        public bool Remove( Symbology sym )
        {
            // Same remap as in Add, so removing PharmaCode2D removes the DataMatrix entry.
            if ( sym == Symbology.PharmaCode2D )
                sym = Symbology.DataMatrix;

            // Disables the entry in the native handle before dropping it; the value has to be read
            // while it is still in the dictionary.
            if ( ContainsKey( sym ) )
                this[sym].WriteToNativeConfig( _handle, false );
            // Returns false when the symbology was not present, and the native handle is then left
            // unchanged.
            return _configs.Remove( sym );
        }

        /// <summary>
        /// Type-safe overload of <see cref="Remove(Evtetix.Ixvevio.Barcode.Symbology)"/>.
        /// </summary>
        /// <typeparam name="TConfig">Generic type constraint.</typeparam>
        /// <returns>True if removal was succesful, false otherwise.</returns>
        public bool Remove<TConfig>()
            where TConfig : Configuration.Base
        {
            // An unmapped TConfig resolves to Symbology.None, which is never a key, so this
            // returns false.
            Symbology sym = ReverseLookup( typeof( TConfig ) );
            return Remove( sym );
        }

        /// <summary>
        /// Directly accesses the configuration instance pointed to by a certain symbol.
        /// </summary>
        /// <param name="sym">The <see cref="Symbology"/> to test for presence in the configuration.</param>
        /// <returns>The <see cref="Configuration.Base"/> instance associated with <paramref name="sym"/>.</returns>
        /// <exception cref="KeyNotFoundException"><paramref name="sym"/> is not part of the configuration.</exception>
        public Configuration.Base this[Symbology sym]
        {
            get
            {
                // There is no PharmaCode2D remap on reading; a configuration added under that name
                // is found under DataMatrix.
                return _configs[sym];
            }

            set
            {
                // Assigning null removes the entry, just as Add does.
                Add( sym, value );
            }
        }

        /// <summary>
        /// Tests if the specified <see cref="Symbology"/> is currently available for read activity in this <see cref="ReaderConfig"/>.
        /// </summary>
        /// <param name="key">A valid loopup <see cref="Symbology"/>.</param>
        /// <returns>True if the symbology can be found in the configuration and false otherwise.</returns>
        public bool ContainsKey( Symbology key )
        {
            return _configs.ContainsKey( key );
        }

        /// <summary>
        /// Looks up the <see cref="Symbology"/> associated with a concrete instance of an <see cref="Configuration"/> type.
        /// </summary>
        /// <param name="configType">An instance of a symbology belonging to a certain <see cref="Configuration"/> type.</param>
        /// <returns>A valid <see cref="Symbology"/> or <see cref="Symbology.None"/>.</returns>
        private static Symbology ReverseLookup( Type configType )
        {
            if ( configType == null )
                return Symbology.None;

            // Linear scan. Each configuration type appears once in the mapping, so the first match
            // is the only one.
            foreach ( var item in ConfigurationMapping )
            {
                if ( item.Value == configType )
                    return item.Key;
            }
            return Symbology.None;
        }

        /// <summary>
        /// Tries to fetch a <see cref="Configuration"/> instance for a certain <see cref="Symbology"/>.
        /// </summary>
        /// <param name="key">A valid <see cref="Symbology"/> to use as a lookup key.</param>
        /// <param name="value">The <see cref="Configuration"/> tied to the <see cref="Symbology"/> if it exists or null if not.</param>
        /// <returns>True if the Symbology was found and the <see cref="Configuration"/> object assigned to it,
        /// false otherwise.</returns>
        public bool TryGetValue( Symbology key, out Configuration.Base value )
        {
            return _configs.TryGetValue( key, out value );
        }

        /// <summary>
        /// Automatically calls <see cref="Add(Symbology,Configuration.Base)"/> using the containing <see cref="KeyValuePair{TKey,TValue}"/>'s Key and Value.
        /// </summary>
        /// <param name="item">A valid <see cref="Symbology"/> and associated <see cref="Configuration"/> object instance.</param>
        public void Add( KeyValuePair<Symbology, Configuration.Base> item )
        {
            Add( item.Key, item.Value );
        }

        /// <summary>
        /// Removes all elements currently tied to this instance.
        /// </summary>
        public void Clear()
        {
            // Each pass removes the last pair through Remove(KeyValuePair), which goes through
            // Remove(Symbology) and so also disables it in the native handle. The count drops by
            // one on every pass, so the loop ends.
            while ( _configs.Count > 0 )
            {
                Remove( _configs.Last() );
            }
        }

        /// <summary>
        /// Tests the complete <paramref name="item"/> for presence in the underlying dictionary.
        /// </summary>
        /// <param name="item">Key and value of a <see cref="Symbology"/>/<see cref="Configuration"/> to test for.</param>
        /// <returns>True if the combination of <see cref="Symbology"/> and corresponding <see cref="Configuration"/> both of which
        /// compose <paramref name="item"/> are found in the current instance. False otherwise.</returns>
        public bool Contains( KeyValuePair<Symbology, Configuration.Base> item )
        {
            // Both the key and the value must match, not only the key.
            return _configs.Contains( item );
        }

        /// <summary>
        /// Copies all currently valid configurations to <paramref name="array"/> starting from <paramref name="arrayIndex"/>.
        /// </summary>
        /// <param name="array">Destination array that must contain at least the amount of elements specified by the <see cref="Count"/> property.</param>
        /// <param name="arrayIndex">The destination index to start copying at.</param>
        public void CopyTo( KeyValuePair<Symbology, Configuration.Base>[] array, int arrayIndex )
        {
            ((ICollection<KeyValuePair<Symbology, Configuration.Base>>)_configs).CopyTo( array, arrayIndex );
        }

        /// <summary>
        /// Removes the specified combination of <see cref="Symbology"/> and <see cref="Configuration"/>.
        /// </summary>
        /// <param name="item">A valid key-value pair with the <see cref="Symbology"/> as the key and the <see cref="Configuration"/> as the value.</param>
        /// <returns>True if removal was successful, false otherwise.
        /// Removal fails iff <paramref name="item"/> could not be found in the underlying dictionary.</returns>
        public bool Remove( KeyValuePair<Symbology, Configuration.Base> item )
        {
            // The pair check comes first, so the key is removed only when its current value
            // matches.
            return Contains( item ) && Remove( item.Key );
        }

        /// <summary>
        /// Returns an enumerator that iterates through the currently valid and associated Symbology/<see cref="Configuration"/> instance pairs.
        /// </summary>
        /// <returns>A dictionary enumerator.</returns>
        public IEnumerator<KeyValuePair<Symbology, Configuration.Base>> GetEnumerator()
        {
            return _configs.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator over the configuration pairs.
        /// </summary>
        /// <returns>An instance of <see cref="System.Collections.IEnumerator"/>.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _configs.GetEnumerator();
        }

        private void AllocateConfig( ReaderInitialization initMode )
        {
            IntPtr config = BarcodeLib.CreateConfiguration( initMode == ReaderInitialization.ReadAll );
            // Marshal.SizeOf of an IntPtr is the pointer size, 8 or 4 bytes. The handle is read as
            // a signed value of that width, and zero or negative is taken as an allocation
            // failure.
            if ( Marshal.SizeOf( config ) == 8 && config.ToInt64() <= 0L )
                throw new OutOfMemoryException();
            else if ( Marshal.SizeOf( config ) == 4 && config.ToInt32() <= 0 )
                throw new OutOfMemoryException();

            // Wrapped only after the check, so _handle never holds a failed allocation.
            _handle = new Evtetix.Ixvevio.Runtime.InteropServices.SafeBarcodeReaderConfigHandle( config );
        }
    }
}

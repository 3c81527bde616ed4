/*
 * Drives GevServer and its node classes end to end on the local machine. Tests create a Server,
 * may give it an Image.IMG from Host.Image8, add and link nodes through server.Nodes, and start it
 * on the loopback address. Host.GSHostClient then acts as a remote client by passing one of the
 * command codes below with the server's Handle, so connection and acquisition events fire without
 * a separate client program. Image packets are received with a plain UdpClient and decoded by
 * Header. The rule tests check which calls throw and that each image reference the server took is
 * given back when it is disposed.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Ixvevio.GevServer;
using Xunit;
using Server = Ixvevio.GevServer.GevServer;

namespace Ixvevio.Tests
{
    public class GevServerTests
    {
        /// <summary>
        /// Command codes passed to Host.GSHostClient; its third argument is the client's UDP port
        /// for Connect and 0 for the others.
        /// </summary>
        const int Connect = 0, Disconnect = 1, AcqStart = 2, AcqStop = 3;

        [Fact]
        public void InterfaceListIsThisMachines()
        {
            LogicalInterface[] list = Server.GetInterfaceList();
            // Single fails if the loopback address is missing or listed twice; its mask is
            // 255.0.0.0.
            LogicalInterface lo = list.Single(i => i.IPAddress.Equals(IPAddress.Loopback));
            Assert.Equal(IPAddress.Parse("255.0.0.0"), lo.SubnetMask);
            Assert.StartsWith("127.0.0.1 (255.0.0.0)", lo.ToString());

            // Every IPv4 unicast address of every adapter, loopback included, must appear once in
            // the server's list. Both sides are sorted by their text, because the two enumerations
            // need not agree on order.
            var seen = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => a.Address);
            Assert.Equal(seen.OrderBy(a => a.ToString()), list.Select(i => i.IPAddress).OrderBy(a => a.ToString()));
        }

        [Fact]
        public void ServerKeepsItsSettings()
        {
            IntPtr img = Host.Image8(8, 4, 1, (p, x, y) => (byte)x);
            // Both driver types must be present and must keep the same settings.
            foreach (Server.Type type in new[] { Server.Type.Socket, Server.Type.Filter })
            {
                Assert.True(Server.IsDriverTypePresent(type));
                using (var server = new Server(type))
                {
                    Assert.Equal(type, server.DriverType);
                    server.XMLVersion = new GenICamVersion(1, 2, 3);
                    server.UserVersion = "build 7";
                    server.AcquisitionMode = AcquisitionMode.Manual;
                    // Assigning the image takes a reference of its own: the count reads 2 inside
                    // the using block and falls back to 1 once the server is disposed.
                    server.Image = new Image.IMG(img);
                    Assert.Equal("1.2.3", server.XMLVersion.ToString());
                    Assert.Equal("build 7", server.UserVersion);
                    Assert.Equal(AcquisitionMode.Manual, server.AcquisitionMode);
                    Assert.Equal(img, server.Image.ToIntPtr());
                    Assert.Equal(2, Host.RefCount(img));

                    // The server's standard nodes describe its image.
                    var payload = server.Nodes.Get<IntRegNode>("PayloadSize");
                    Assert.Equal(8, server.Nodes.Get<IntRegNode>("Width").Value);
                    Assert.Equal(4, server.Nodes.Get<IntRegNode>("Height").Value);
                    Assert.Equal("Mono8", server.Nodes.Get<EnumerationNode>("PixelFormat").ToString());
                    Assert.Equal(32, payload.Value);
                    Assert.Equal(AccessMode.RO, payload.AccessMode);
                    Assert.Equal(new[] { "Width", "Height", "PixelFormat" }, payload.InvalidatorNodes.Select(n => n.Name));
                    Assert.Equal(new[] { "Mono8", "Mono16", "RGB8" }, server.Nodes.Get<EnumerationNode>("PixelFormat").Entries.Select(e => e.Symbolic));
                    Assert.Same(payload, server.Nodes.Get<CategoryNode>("Root").Nodes.Last());
                }
                Assert.Equal(1, Host.RefCount(img));
            }
            Host.Release(img);
        }

        [Fact]
        public void ServerStartsOnLoopbackAndStops()
        {
            using (var server = new Server())
            {
                // LocalEndpoint is null until Start and again after Stop.
                Assert.Null(server.LocalEndpoint);
                server.Start(new IPEndPoint(IPAddress.Loopback, 0));
                IPEndPoint local = server.LocalEndpoint;
                Assert.Equal(IPAddress.Loopback, local.Address);
                // No port given: the one registered for the control channel.
                Assert.Equal(Server.GVCPPORT, local.Port);
                // The port is really taken.
                Assert.Throws<SocketException>(() => new UdpClient(local).Dispose());

                server.Stop();
                Assert.Null(server.LocalEndpoint);
                // After Stop the same endpoint can be bound again, and a second Stop on a stopped
                // server does not throw.
                new UdpClient(local).Dispose();
                server.Stop();
            }
        }

        [Fact]
        public void NodeMapIsBuiltAndLinked()
        {
            using (var server = new Server())
            {
                var root = new CategoryNode("Settings");
                var width = new IntegerNode("SizeX");
                var height = new IntegerNode("SizeY");
                var enable = new BooleanNode("Enable");
                var reset = new CommandNode("Reset");
                var mode = new EnumerationNode("Mode");
                var off = new EnumEntryNode("EnumEntry_Mode_Off");
                var on = new EnumEntryNode("EnumEntry_Mode_On");
                var offset = new IntegerNode("Offset");
                // The two 32-bit registers sit at 0x2000 and 0x2004, four bytes apart, which the
                // address check below relies on.
                var gain = new Int32RegNode("Gain", Namespace.Custom, 0x2000);
                var gainAt4 = new Int32RegNode("GainAt4", Namespace.Custom, 0x2004);
                var counter = new Int64RegNode("Counter");
                var label = new StringRegNode("Label", 16);
                var area = new IntSwissKnifeNode("Area");
                // off and on are not in this list; they are attached only through mode.Entries and
                // disposed at the end.
                INode[] all = { root, width, height, enable, reset, mode, offset, gain, gainAt4, counter, label, area };
                foreach (INode node in all)
                    server.Nodes.Add(node);
                // The server holds five nodes of its own besides these twelve.
                Assert.Equal(all.Length + 5, server.Nodes.Count);
                Assert.Same(width, server.Nodes.Get<IntegerNode>("SizeX"));
                // Adding a node binds it to this server, as each node's Server property shows.
                Assert.All(all, n => Assert.Same(server, n.Server));

                foreach (INode node in new INode[] { width, height, mode, gain, label })
                    root.Nodes.Add(node);
                off.Symbolic = "Off";
                off.Value = 0;
                on.Symbolic = "On";
                on.Value = 1;
                mode.Entries.Add(off);
                mode.Entries.Add(on);
                width.SelectedNodes.Add(height);
                gain.InvalidatorNodes.Add(enable);
                gain.AddressNodes.Add(offset);
                area.Variables.Add("W", width);
                area.Variables.Add("H", height);
                area.Formula = "W * H + (W > H) * 1000";
                // A Choice built from a node reads through that node: Counter supplies Reset's
                // value and Width's maximum.
                reset.ValueConfig = new Choice<IInteger, long>(counter);
                width.MaxConfig = new Choice<IInteger, long>(counter);
                enable.IsAvailableNode = offset;

                Assert.Equal(new INode[] { width, height, mode, gain, label }, root.Nodes);
                Assert.Equal(new[] { "Off", "On" }, mode.Entries.Select(e => e.Symbolic));
                Assert.Same(height, width.SelectedNodes.Single());
                Assert.Same(enable, gain.InvalidatorNodes.Single());
                Assert.Same(offset, gain.AddressNodes.Single());
                Assert.Same(counter, reset.ValueConfig.First);
                Assert.Same(offset, enable.IsAvailableNode);
                Assert.Equal(new[] { "H", "W" }, area.Variables.Keys.OrderBy(k => k));

                // Counter gives Width's maximum; the formula is computed over the variables.
                counter.Value = 100;
                width.Value = 7;
                height.Value = 3;
                Assert.Equal(100, width.MaxValue);
                // 7 x 3 = 21, plus 1000 because 7 > 3 counts as 1. With height 9 the comparison
                // gives 0, and the result is 7 x 9 = 63.
                Assert.Equal(7 * 3 + 1000, area.Value);
                height.Value = 9;
                Assert.Equal(63, area.Value);
                Assert.Equal("W * H + (W > H) * 1000", area.Formula);

                // The command writes its value to Counter; it is done once Counter changes again.
                reset.CommandValueConfig = 5;
                // Before Execute the command reports done. Executing writes 5 to Counter, and it
                // stays not done until Counter is written again, here with 0.
                Assert.True(reset.IsDone);
                reset.Execute();
                Assert.Equal(5, counter.Value);
                Assert.False(reset.IsDone);
                counter.Value = 0;
                Assert.True(reset.IsDone);

                // Gain's address moves by Offset's value: with 4 it is GainAt4's register.
                gainAt4.Value = 42;
                offset.Value = 4;
                // With Offset 4, Gain reads 0x2000 + 4 = 0x2004 and returns GainAt4's 42, while
                // Address still reports the base 0x2000. Length is 4 bytes for the 32-bit node and
                // 8 for the 64-bit Counter.
                Assert.Equal(42, gain.Value);
                Assert.Equal(0x2000, gain.Address);
                Assert.Equal(4, gain.Length);
                Assert.Equal(8, counter.Length);

                // Unregistered and registered again, the category reads its children from the server.
                Assert.True(server.Nodes.Remove("Settings"));
                Assert.Null(root.Server);
                Assert.Empty(root.Nodes);
                server.Nodes.Add(root);
                Assert.Equal(new INode[] { width, height, mode, gain, label }, root.Nodes);

                // The entries were never in server.Nodes, so they are disposed here directly.
                foreach (INode e in new INode[] { off, on })
                    e.Dispose();
            }
        }

        [Fact]
        public void ValuesAndInfosAreReadAndWritten()
        {
            using (var server = new Server())
            {
                var exposure = new IntegerNode("Exposure");
                var enable = new BooleanNode("Enable");
                var mode = new EnumerationNode("Mode");
                var label = new StringRegNode("Label", 8);
                var gain = new Int32RegNode("Gain");
                foreach (INode node in new INode[] { exposure, enable, mode, label, gain })
                    server.Nodes.Add(node);
                // Entry values need not be consecutive: On is 5, which the integer writes below
                // rely on.
                var off = new EnumEntryNode("EnumEntry_Mode_Off") { Symbolic = "Off", Value = 0 };
                var on = new EnumEntryNode("EnumEntry_Mode_On") { Symbolic = "On", Value = 5 };
                mode.Entries.Add(off);
                mode.Entries.Add(on);

                exposure.MinConfig = 10;
                exposure.MaxConfig = 1000;
                exposure.Value = 250;
                Assert.Equal(250, exposure.Value);
                exposure.FromString("300");
                Assert.Equal("300", exposure.ToString());
                // ValueConfig.Second gives back the literal last written, here from FromString.
                Assert.Equal(300, exposure.ValueConfig.Second);
                Assert.Equal(10, exposure.MinValue);

                // true is stored as 1.
                enable.FromString("true");
                Assert.True(enable.Value);
                Assert.Equal(1, enable.ValueConfig.Second);
                // A literal that is neither the on nor the off value reads back as it was stored.
                enable.ValueConfig = 5;
                Assert.Equal(5, enable.ValueConfig.Second);
                enable.Value = false;
                Assert.Equal("False", enable.ToString());

                // The enumeration takes either the symbol or the entry value: "On" reads back as
                // 5, and writing 5 selects On.
                mode.Value = "On";
                Assert.Equal(5, mode.Value.Value);
                mode.FromString("Off");
                Assert.Equal("Off", mode.ToString());
                mode.Value = 5;
                Assert.Equal("On", mode.Value.Symbolic);
                Assert.Equal(5, mode.ValueConfig.Second);

                label.Value = "cam 7";
                Assert.Equal("cam 7", label.ToString());
                // Eight characters exactly fill the 8-long string register.
                label.FromString("12345678");
                Assert.Equal("12345678", label.Value);

                // The register keeps its 32 bits. With Signed off, the bits of -5 read as
                // 4294967291, which is uint.MaxValue - 4; with Signed on, the minimum is
                // int.MinValue.
                gain.Signed = true;
                gain.Value = -5;
                Assert.Equal(-5, gain.Value);
                Assert.Equal(int.MinValue, gain.MinValue);
                gain.Signed = false;
                Assert.Equal(uint.MaxValue - 4, gain.Value);
                gain.FromString("17");
                Assert.Equal("17", gain.ToString());

                exposure.DisplayName = "Exposure time";
                exposure.ToolTip = "Exposure time in us";
                exposure.Description = "How long the sensor collects light.";
                exposure.Visibility = Visibility.Expert;
                exposure.Representation = NumberRepresentation.Linear;
                exposure.Streamable = true;
                gain.CachingMode = CachingMode.NoCache;
                gain.PollingTime = 500;
                Assert.Equal("Exposure time", exposure.DisplayName);
                // Label's DisplayName was never set, so it shows the node's name; nodes made
                // without a namespace are Custom.
                Assert.Equal("Label", label.DisplayName);
                Assert.Equal("Exposure time in us", exposure.ToolTip);
                Assert.Equal("How long the sensor collects light.", exposure.Description);
                Assert.Equal(Visibility.Expert, exposure.Visibility);
                Assert.Equal(NumberRepresentation.Linear, exposure.Representation);
                Assert.True(exposure.Streamable);
                Assert.Equal(CachingMode.NoCache, gain.CachingMode);
                Assert.Equal(500, gain.PollingTime);
                Assert.Equal(Namespace.Custom, exposure.Namespace);
                // The using disposes a node that was never added to the server.
                using (var width = new IntegerNode("Width", Namespace.Standard))
                    Assert.Equal(Namespace.Standard, width.Namespace);
                off.Dispose();
                on.Dispose();
            }
        }

        [Fact]
        public void NodesRaiseReadAndWritten()
        {
            using (var server = new Server())
            {
                var node = new IntegerNode("Temperature");
                int reads = 0, writes = 0;
                // The read handler counts the read and writes 40 plus that count, so each read of
                // Value first writes a fresh number, raising Written, and then returns it.
                node.Read += (s, e) => { reads++; node.Value = 40 + reads; };
                node.Written += (s, e) => writes++;
                node.Value = 3;
                // Writing raises Written only; no read happens.
                Assert.Equal((0, 1), (reads, writes));
                // A read handler refreshes the value before it is read.
                Assert.Equal(41, node.Value);
                Assert.Equal((1, 2), (reads, writes));
                server.Nodes.Add(node);
                var sum = new IntSwissKnifeNode("Twice");
                server.Nodes.Add(sum);
                sum.Variables.Add("T", node);
                sum.Formula = "T + T";
                // The formula reads T twice, so T becomes 42 and then 43 and the sum is 85,
                // raising reads to 3 and writes to 4.
                Assert.Equal(42 + 43, sum.Value);
                Assert.Equal((3, 4), (reads, writes));
            }
        }

        [Fact]
        public void RemoteClientConnectsAndAcquires()
        {
            using (var server = new Server())
            {
                string events = "";
                server.RemoteEndpointConnected += (s, e) => events += "C";
                server.RemoteEndpointDisconnected += (s, e) => events += "D";
                // The handler records AcquisitionEnabled while the event runs, so "+on" shows the
                // flag is already set when AcquisitionStart fires.
                server.AcquisitionStart += (s, e) => events += "+" + (server.AcquisitionEnabled ? "on" : "off");
                server.AcquisitionStop += (s, e) => events += "-";
                server.Start(new IPEndPoint(IPAddress.Loopback, 0));

                // Connect returns 0, and the client endpoint becomes the loopback address with the
                // given port 50123.
                Assert.Equal(0, Host.GSHostClient(server.Handle, Connect, 50123));
                Assert.Equal(new IPEndPoint(IPAddress.Loopback, 50123), server.RemoteEndpoint);
                Host.GSHostClient(server.Handle, AcqStart, 0);
                Assert.True(server.AcquisitionEnabled);
                Host.GSHostClient(server.Handle, AcqStop, 0);
                Assert.False(server.AcquisitionEnabled);
                Host.GSHostClient(server.Handle, AcqStart, 0);
                // Disconnecting while acquiring raises AcquisitionStop before
                // RemoteEndpointDisconnected, clears RemoteEndpoint and ends the acquisition,
                // giving the "-D" at the end.
                Host.GSHostClient(server.Handle, Disconnect, 0);
                Assert.Null(server.RemoteEndpoint);
                Assert.False(server.AcquisitionEnabled);
                Assert.Equal("C+on-+on-D", events);

                // Stopping the server ends the client's acquisition and connection.
                Host.GSHostClient(server.Handle, Connect, 50124);
                Host.GSHostClient(server.Handle, AcqStart, 0);
                server.Stop();
                Assert.False(server.AcquisitionEnabled);
                // Stop appends "-D" after the new client's "C+on": stop first, then disconnect.
                Assert.Equal("C+on-+on-DC+on-D", events);
            }
        }

        [Fact]
        public void ImagesAreSentToTheClient()
        {
            // A 6 x 4 single-plane image with values 10y + x, and a 3 x 2 two-plane image with
            // 100p + x + y, so the two planes differ.
            IntPtr current = Host.Image8(6, 4, 1, (p, x, y) => (byte)(10 * y + x));
            IntPtr other = Host.Image8(3, 2, 2, (p, x, y) => (byte)(100 * p + x + y));
            using (var client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (var server = new Server())
            {
                // A 5-second timeout makes Receive throw rather than hang if a packet never comes.
                client.Client.ReceiveTimeout = 5000;
                int snapped = 0;
                server.NewImage += (s, e) => snapped++;
                server.AcquisitionMode = AcquisitionMode.Manual;
                server.Image = new Image.IMG(current);
                server.Start(new IPEndPoint(IPAddress.Loopback, 0));
                // The client connects with the real UdpClient's port, so the server sends the
                // images there.
                Host.GSHostClient(server.Handle, Connect, (ushort)((IPEndPoint)client.Client.LocalEndPoint).Port);
                Host.GSHostClient(server.Handle, AcqStart, 0);

                // Without an argument SendImage sends the current image, and the overload sends
                // the given one; each raises NewImage once.
                server.SendImage();
                server.SendImage(new Image.IMG(other));
                Assert.Equal(2, snapped);

                IPEndPoint from = null;
                // Packets arrive in send order from the server's own endpoint; each has 24 header
                // bytes followed by all planes one after the other.
                byte[] first = client.Receive(ref from), second = client.Receive(ref from);
                Assert.Equal(server.LocalEndpoint, from);
                // Header words: 1 for the first image and 2 for the second, then 0, width, height,
                // plane count and 8.
                Assert.Equal(new[] { 1, 0, 6, 4, 1, 8 }, Header(first));
                Assert.Equal(Host.Plane8(current, 0), first.Skip(24));
                Assert.Equal(new[] { 2, 0, 3, 2, 2, 8 }, Header(second));
                Assert.Equal(Host.Plane8(other, 0).Concat(Host.Plane8(other, 1)), second.Skip(24));
            }
            Host.Release(current);
            Host.Release(other);
        }

        static int[] Header(byte[] packet)
        {
            // Six 32-bit words at offsets 0, 4, ... 20, converted from network byte order to host
            // order.
            return Enumerable.Range(0, 6).Select(i => IPAddress.NetworkToHostOrder(BitConverter.ToInt32(packet, 4 * i))).ToArray();
        }

        [Fact]
        public void NodeMapRulesAreKept()
        {
            // loose is never registered, so the using disposes it.
            using (var server = new Server())
            using (var loose = new IntegerNode("Loose"))
            {
                var width = new IntegerNode("Exposure");
                var root = new CategoryNode("Settings");
                var area = new IntSwissKnifeNode("Area");
                var gain = new Int32RegNode("Gain");

                // The key must be the node's name, and a name is taken once.
                Assert.Throws<ArgumentException>(() => server.Nodes.Add("Gain", width));
                server.Nodes.Add(width);
                Assert.Throws<InvalidOperationException>(() => server.Nodes.Add(width));
                using (var twin = new IntegerNode("Exposure"))
                    Assert.Throws<InvalidOperationException>(() => server.Nodes.Add(twin));
                // A name containing a space is refused when the node is made.
                Assert.Throws<GevServerException>(() => new IntegerNode("no name"));
                foreach (INode node in new INode[] { root, area, gain })
                    server.Nodes.Add(node);

                // Values out of range are refused, by the wrapper and by the node map.
                width.MinConfig = 0;
                width.MaxConfig = 100;
                width.IncrementConfig = 4;
                // 101 is above the maximum of 100 and -1 below the minimum of 0. 6 is in range but
                // not a multiple of the increment 4 counted from 0, so the node map refuses it
                // instead.
                Assert.Throws<OverflowException>(() => width.Value = 101);
                Assert.Throws<OverflowException>(() => width.FromString("-1"));
                Assert.Throws<GevServerException>(() => width.Value = 6);
                // Five characters do not fit a 4-long register.
                using (var label = new StringRegNode("Label", 4))
                    Assert.Throws<ArgumentOutOfRangeException>(() => label.Value = "12345");
                // 1L << 32 is 4294967296, one past the largest 32-bit unsigned value.
                Assert.Throws<OverflowException>(() => gain.Value = 1L << 32);
                // A swiss knife node's value comes from its formula, so writing it is not
                // supported.
                Assert.Throws<NotSupportedException>(() => area.Value = 1);

                // Access modes map both ways.
                foreach (AccessMode mode in new[] { AccessMode.RO, AccessMode.WO, AccessMode.RW })
                {
                    gain.AccessMode = mode;
                    Assert.Equal(mode, gain.AccessMode);
                }
                foreach (AccessMode mode in new[] { AccessMode.RO, AccessMode.WO, AccessMode.RW, AccessMode.None })
                {
                    width.ImposedAccessMode = mode;
                    Assert.Equal(mode, width.ImposedAccessMode);
                }
                // AccessMode accepts only RO, WO and RW. ImposedAccessMode also takes None, but
                // not an undefined value such as 7.
                Assert.Throws<ArgumentException>(() => gain.AccessMode = AccessMode.None);
                Assert.Throws<ArgumentException>(() => width.ImposedAccessMode = (AccessMode)7);

                // A node linked before it is registered is refused.
                Assert.Throws<InvalidOperationException>(() => root.Nodes.Add(loose));
                Assert.Throws<InvalidOperationException>(() => area.Variables.Add("L", loose));
                Assert.Throws<InvalidOperationException>(() => width.MaxConfig = new Choice<IInteger, long>(loose));
                Assert.Throws<InvalidOperationException>(() => gain.AddressNodes.Add(loose));
                Assert.Throws<InvalidOperationException>(() => loose.SelectedNodes.Add(width));
                // Each refused link leaves nothing behind: the category is still empty.
                Assert.Empty(root.Nodes);

                // A formula must parse and its variables must be there.
                Assert.Throws<GevServerException>(() => area.Formula = "(W + 1");
                // W / 0 is accepted when set. Reading fails while W is unbound, and still fails
                // once W is bound.
                area.Formula = "W / 0";
                Assert.Throws<GevServerException>(() => area.Value);
                area.Variables.Add("W", width);
                Assert.Throws<GevServerException>(() => area.Value);
            }
        }

        [Fact]
        public void ServerRulesAreKept()
        {
            IntPtr img = Host.Image8(4, 4, 1, (p, x, y) => 0);
            using (var server = new Server())
            {
                server.Image = new Image.IMG(img);
                server.Start(new IPEndPoint(IPAddress.Loopback, 0));
                // Starting twice is refused, as is changing the image or the mode while running.
                Assert.Throws<InvalidOperationException>(() => server.Start(new IPEndPoint(IPAddress.Loopback, 0)));
                Assert.Throws<InvalidOperationException>(() => server.Start(IPAddress.Loopback));
                Assert.Throws<InvalidOperationException>(() => server.Image = new Image.IMG(img));
                Assert.Throws<InvalidOperationException>(() => server.AcquisitionMode = AcquisitionMode.Manual);

                // Sending needs the manual mode and an acquisition the client started.
                Assert.Throws<InvalidOperationException>(() => server.SendImage());
                server.Stop();
                // A device server answers on one interface, not on any.
                Assert.Throws<GevServerException>(() => server.Start(IPAddress.Any));
                // The mode can change again only after Stop.
                server.AcquisitionMode = AcquisitionMode.Manual;
                server.Start(IPAddress.Loopback);
                // Manual mode on a running server is not enough: sending fails with no client, and
                // also with a connected client that has not started acquisition.
                Assert.Throws<InvalidOperationException>(() => server.SendImage());
                Host.GSHostClient(server.Handle, Connect, 50125);
                Assert.Throws<InvalidOperationException>(() => server.SendImage(new Image.IMG(img)));
            }
            // Disposing the server gave back its reference, leaving only this method's own.
            Assert.Equal(1, Host.RefCount(img));
            Host.Release(img);
        }
    }
}

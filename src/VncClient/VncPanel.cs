using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace VncClient
{
    /// <summary>
    /// An RFB client (RFC 6143): shows the server's frame buffer at 1:1, scrolling when it is
    /// larger than the panel, and sends the panel's keys and mouse to the server.
    /// </summary>
    public class VncPanel : Panel
    {
        private TcpClient tcp;
        private BinaryReader reader;
        private BinaryWriter writer;
        private int lost = 1;
        private int buttons;
        private bool typed;

        public event EventHandler<VncEventArgs> ConnectComplete;
        public event EventHandler ConnectionLost;
        public event EventHandler ClipboardChanged;

        public VncPanel()
        {
            this.SetStyle(ControlStyles.Selectable, true);
            this.DoubleBuffered = true;
            this.AutoScroll = true;
        }

        public VncData VncData { get; private set; }

        public Bitmap Desktop { get; private set; }

        /// <summary>
        /// Runs the handshake up to ServerInit and then reads updates on a background thread. A
        /// server that cannot be reached throws SocketException; one that refuses the password or
        /// has no security type offered here throws AuthenticationException. The user name is not
        /// used by the security types None and VNC Authentication.
        /// </summary>
        public void Connect(string host, string username, string password, int port)
        {
            this.tcp = new TcpClient { NoDelay = true, ReceiveTimeout = 10000 };
            try
            {
                this.tcp.Connect(host, port);
                this.reader = new BinaryReader(new BufferedStream(this.tcp.GetStream()));
                BinaryWriter w = new BigEndianBinaryWriter(new BufferedStream(this.tcp.GetStream()));
                string version = Encoding.ASCII.GetString(this.Read(12));
                if (!version.StartsWith("RFB ", StringComparison.Ordinal))
                {
                    throw new IOException(version);
                }

                // 3.7 and 3.8 are spoken as they are, anything older as 3.3, anything newer as 3.8.
                int minor = Math.Min(int.Parse(version.Substring(8, 3)), 8);
                minor = minor < 7 ? 3 : minor;
                w.Write(Encoding.ASCII.GetBytes("RFB 003.00" + minor + "\n"));
                w.Flush();
                int type;
                if (minor == 3)
                {
                    type = this.ReadInt32();
                }
                else
                {
                    byte[] types = this.Read(this.reader.ReadByte());
                    type = types.Length == 0 ? 0 : types.Contains((byte)1) ? 1 : types.Contains((byte)2) ? 2 : throw new AuthenticationException("No supported security type");
                    if (type != 0)
                    {
                        w.Write((byte)type);
                        w.Flush();
                    }
                }

                if (type == 0)
                {
                    throw new AuthenticationException(this.ReadString());
                }

                if (type == 2)
                {
                    w.Write(Des(password, this.Read(16)));
                }

                w.Flush();
                if ((type == 2 || minor == 8) && this.ReadInt32() != 0)
                {
                    throw new AuthenticationException(minor == 8 ? this.ReadString() : "Authentication failed");
                }

                // ClientInit asks to share the desktop; ServerInit answers with size, pixel format and name.
                w.Write((byte)1);
                w.Flush();
                this.VncData = new VncData(this.ReadUInt16(), this.ReadUInt16(), this.Read(16)[0]);
                this.ReadString();

                // SetPixelFormat: 32 bpp true colour with blue in the lowest byte, the layout of
                // Format32bppRgb; SetEncodings: Raw and CopyRect.
                w.Write(new byte[] { 0, 0, 0, 0, 32, 24, 0, 1, 0, 255, 0, 255, 0, 255, 16, 8, 0, 0, 0, 0 });
                w.Write(new byte[] { 2, 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 1 });
                this.Desktop = new Bitmap(this.VncData.Width, this.VncData.Height, PixelFormat.Format32bppRgb);
                this.tcp.ReceiveTimeout = 0;
                this.writer = w;
                this.Request(false);
            }
            catch
            {
                this.tcp.Close();
                throw;
            }

            this.lost = 0;
            this.Post(() =>
            {
                this.AutoScrollMinSize = this.Desktop.Size;
                this.ConnectComplete?.Invoke(this, new VncEventArgs());
            });
            new Thread(this.Receive) { IsBackground = true }.Start();
        }

        /// <summary>Closes the connection; ConnectionLost follows.</summary>
        public void Disconnect()
        {
            this.tcp?.Close();
            this.Lost();
        }

        /// <summary>Sends a KeyEvent for each X keysym, all down or all up.</summary>
        public void PressKeys(uint[] keys, bool down)
        {
            this.Send(w =>
            {
                foreach (uint key in keys)
                {
                    w.Write((byte)4);
                    w.Write(down);
                    w.Write((ushort)0);
                    w.Write(key);
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            this.lost = 1;
            this.tcp?.Close();
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Desktop != null)
            {
                e.Graphics.DrawImageUnscaled(this.Desktop, this.AutoScrollPosition);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The pad watches WM_KEYDOWN and WM_KEYUP for its own shortcuts (Ctrl+Alt+End, Print).
            if ((m.Msg == 0x100 || m.Msg == 0x101) && this.Parent != null)
            {
                this.Parent.WindowTarget.OnMessage(ref m);
            }

            base.WndProc(ref m);
        }

        protected override bool IsInputKey(Keys keyData) => true;

        protected override void OnKeyDown(KeyEventArgs e) => this.Key(e, true);

        protected override void OnKeyUp(KeyEventArgs e) => this.Key(e, false);

        /// <summary>A printable key without a keysym of its own (punctuation) sends its character,
        /// whose Latin-1 code is its keysym.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (this.typed && e.KeyChar >= ' ' && e.KeyChar <= 0xff)
            {
                this.PressKeys(new uint[] { e.KeyChar }, true);
                this.PressKeys(new uint[] { e.KeyChar }, false);
            }

            e.Handled = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            this.buttons |= Button(e);
            this.Pointer(e, this.buttons);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.buttons &= ~Button(e);
            this.Pointer(e, this.buttons);
        }

        protected override void OnMouseMove(MouseEventArgs e) => this.Pointer(e, this.buttons);

        // The wheel is buttons 4 (up) and 5 (down), pressed and released; the panel does not scroll.
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            this.Pointer(e, this.buttons | (e.Delta > 0 ? 8 : 16));
            this.Pointer(e, this.buttons);
        }

        private static int Button(MouseEventArgs e) => e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Middle ? 2 : e.Button == MouseButtons.Right ? 4 : 0;

        /// <summary>The X keysym of a key, 0 for keys not sent.</summary>
        private static uint KeySym(Keys key, bool shift) => key switch
        {
            >= Keys.A and <= Keys.Z => shift ? (uint)key : (uint)key + 32,
            (>= Keys.D0 and <= Keys.D9) or Keys.Space => (uint)key,
            >= Keys.F1 and <= Keys.F12 => 0xffbe + (uint)(key - Keys.F1),
            >= Keys.Left and <= Keys.Down => 0xff51 + (uint)(key - Keys.Left),
            Keys.Home => 0xff50,
            Keys.PageUp => 0xff55,
            Keys.PageDown => 0xff56,
            Keys.End => 0xff57,
            Keys.Insert => 0xff63,
            Keys.Delete => 0xffff,
            Keys.Back => 0xff08,
            Keys.Tab => 0xff09,
            Keys.Return => 0xff0d,
            Keys.Escape => 0xff1b,
            Keys.ShiftKey => 0xffe1,
            Keys.ControlKey => 0xffe3,
            Keys.Menu => 0xffe9,
            _ => 0,
        };

        /// <summary>VNC Authentication: the challenge DES-encrypted with the password's first eight
        /// characters as key, each byte's bits reversed.</summary>
        private static byte[] Des(string password, byte[] challenge)
        {
            byte[] key = new byte[8];
            for (int i = 0; i < 8 && i < password.Length; i++)
            {
                for (int bit = 0; bit < 8; bit++)
                {
                    key[i] |= (byte)((password[i] >> bit & 1) << (7 - bit));
                }
            }

            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.None;
                return des.CreateEncryptor(key, null).TransformFinalBlock(challenge, 0, challenge.Length);
            }
        }

        private void Key(KeyEventArgs e, bool down)
        {
            uint key = KeySym(e.KeyCode, e.Shift);
            this.typed = down && key == 0;
            if (key != 0)
            {
                this.PressKeys(new[] { key }, down);
            }

            e.Handled = true;
        }

        private void Pointer(MouseEventArgs e, int mask)
        {
            this.Send(w =>
            {
                w.Write((byte)5);
                w.Write((byte)mask);
                w.Write((ushort)(e.X - this.AutoScrollPosition.X));
                w.Write((ushort)(e.Y - this.AutoScrollPosition.Y));
            });
        }

        /// <summary>FramebufferUpdateRequest for the whole frame buffer.</summary>
        private void Request(bool incremental)
        {
            this.Send(w =>
            {
                w.Write((byte)3);
                w.Write(incremental);
                w.Write(0); // x and y
                w.Write((ushort)this.VncData.Width);
                w.Write((ushort)this.VncData.Height);
            });
        }

        /// <summary>Writes one message; a failed write is left to the receiving thread to report.</summary>
        private void Send(Action<BinaryWriter> message)
        {
            BinaryWriter w = this.writer;
            if (w == null)
            {
                return;
            }

            lock (w)
            {
                try
                {
                    message(w);
                    w.Flush();
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>Reads server messages until the connection ends, then raises ConnectionLost.</summary>
        private void Receive()
        {
            try
            {
                while (true)
                {
                    switch (this.reader.ReadByte())
                    {
                        case 0: // FramebufferUpdate
                            this.reader.ReadByte();
                            for (int n = this.ReadUInt16(); n > 0; n--)
                            {
                                Rectangle r = new Rectangle(this.ReadUInt16(), this.ReadUInt16(), this.ReadUInt16(), this.ReadUInt16());
                                int encoding = this.ReadInt32();
                                if (encoding == 0)
                                {
                                    byte[] data = this.Read(r.Width * r.Height * 4);
                                    this.Post(() => this.Draw(r, data));
                                }
                                else if (encoding == 1)
                                {
                                    Rectangle from = new Rectangle(this.ReadUInt16(), this.ReadUInt16(), r.Width, r.Height);
                                    this.Post(() => this.Draw(r, this.Bits(from, null)));
                                }
                                else
                                {
                                    throw new NotSupportedException();
                                }
                            }

                            this.Request(true);
                            break;
                        case 1: // SetColourMapEntries, unused with true colour
                            this.Read(3);
                            this.Read(this.ReadUInt16() * 6);
                            break;
                        case 2: // Bell
                            break;
                        case 3: // ServerCutText
                            this.Read(3);
                            this.ReadString();
                            this.Post(() => this.ClipboardChanged?.Invoke(this, EventArgs.Empty));
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }
            }
            catch
            {
                // the server or Disconnect closed the connection, or the server broke the protocol
            }

            this.Lost();
        }

        private void Lost()
        {
            if (Interlocked.Exchange(ref this.lost, 1) == 0)
            {
                this.Post(() => this.ConnectionLost?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>Runs an action on the UI thread, or here while the panel has no window.</summary>
        private void Post(Action action)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void Draw(Rectangle r, byte[] data)
        {
            this.Bits(r, data);
            r.Offset(this.AutoScrollPosition);
            this.Invalidate(r);
        }

        /// <summary>Copies 32-bit pixels of a Desktop rectangle in from data, or out into a new array when data is null.</summary>
        private byte[] Bits(Rectangle r, byte[] data)
        {
            byte[] bytes = data ?? new byte[r.Width * r.Height * 4];
            if (r.Width == 0 || r.Height == 0)
            {
                return bytes;
            }

            // The whole bitmap is locked: Mono's libgdiplus writes a locked part back at (0,0).
            BitmapData bits = this.Desktop.LockBits(new Rectangle(Point.Empty, this.Desktop.Size), ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
            IntPtr origin = bits.Scan0 + (r.Y * bits.Stride) + (r.X * 4);
            for (int y = 0; y < r.Height; y++)
            {
                if (data == null)
                {
                    Marshal.Copy(origin + (y * bits.Stride), bytes, y * r.Width * 4, r.Width * 4);
                }
                else
                {
                    Marshal.Copy(bytes, y * r.Width * 4, origin + (y * bits.Stride), r.Width * 4);
                }
            }

            this.Desktop.UnlockBits(bits);
            return bytes;
        }

        private string ReadString() => Encoding.UTF8.GetString(this.Read(this.ReadInt32()));

        private int ReadUInt16() => (this.reader.ReadByte() << 8) | this.reader.ReadByte();

        private int ReadInt32() => (this.ReadUInt16() << 16) | this.ReadUInt16();

        private byte[] Read(int count)
        {
            byte[] bytes = this.reader.ReadBytes(count);
            if (bytes.Length < count)
            {
                throw new EndOfStreamException();
            }

            return bytes;
        }
    }

    public sealed class VncEventArgs : EventArgs
    {
    }

    /// <summary>What ServerInit told: frame-buffer size and the server's bits per pixel.</summary>
    public sealed class VncData
    {
        internal VncData(int width, int height, int bpp)
        {
            this.Width = width;
            this.Height = height;
            this.bpp = bpp;
        }

        public int Width { get; }

        public int Height { get; }

        public int bpp { get; }
    }
}

/*
 * A BinaryWriter that writes 16, 32 and 64-bit integers most significant byte first, the order
 * VNC's protocol uses; bytes, floating-point values and strings keep the base writer's order.
 */
using System;
using System.IO;
using System.Text;

namespace VncClient
{
    public sealed class BigEndianBinaryWriter : BinaryWriter
    {
        public BigEndianBinaryWriter(Stream input) : base(input)
        {
        }

        public BigEndianBinaryWriter(Stream input, Encoding encoding)
          : base(input, encoding)
        {
        }

        public override void Write(ushort value)
        {
            this.FlipAndWrite(BitConverter.GetBytes(value));
        }

        public override void Write(short value)
        {
            this.FlipAndWrite(BitConverter.GetBytes(value));
        }

        public override void Write(uint value)
        {
            this.FlipAndWrite(BitConverter.GetBytes(value));
        }

        public override void Write(int value)
        {
            this.FlipAndWrite(BitConverter.GetBytes(value));
        }

        public override void Write(ulong value)
        {
            this.FlipAndWrite(BitConverter.GetBytes(value));
        }

        public override void Write(long value)
        {
            this.FlipAndWrite(BitConverter.GetBytes(value));
        }

        private void FlipAndWrite(byte[] b)
        {
            // BitConverter yields machine order, so on a little-endian machine ushort 0x1234 comes
            // out as 34 12 and is reversed to 12 34 before writing.
            Array.Reverse(b);
            base.Write(b);
        }
    }
}
